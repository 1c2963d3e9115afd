/*
 * Runs a computer-controlled character on the tile grid, built on the shared player logic. Each
 * physics step it walks toward a neighbouring tile with move(). Only when it stands exactly on
 * that tile's centre does it decide three things: whether to drop or set off a bomb, whether to
 * hold still, and which tile to head for next through findTargetPos(). The decisions read the
 * shared GameSetup map and the bomb, explosion and player lists. A tile counts as unsafe if it
 * lies on any bomb's blast line or holds a live explosion.
 */
using UnityEngine;
using System.Collections.Generic;

public class Boot : PlayerScript
{
    /// <summary>
    /// Tile the character is walking toward, with its centre coordinates and the direction label
    /// that move() turns into dirX or dirY.
    /// </summary>
    public TaregtPosition taregtPos;
    /// <summary>
    /// Tile the character stood on at its last decision, so the next choice can avoid stepping
    /// straight back.
    /// </summary>
    public TaregtPosition taregtPosPreview;
    public int dirX;
    public int dirY;
    /// <summary>
    /// Copy of the target's centre coordinates, refreshed at the start of every step, that move()
    /// measures the remaining distance against.
    /// </summary>
    public float tagetPosx;
    public float tagetPosy;

    /// <summary>
    /// When true, the character stands still this step: it does not move and plays its idle
    /// animation, while an alarm bomb may still be set off.
    /// </summary>
    public bool wait;

    /// <summary>
    /// Last facing direction, used to pick the matching idle animation.
    /// </summary>
    string idle="down";

    void Start()
    {
        base.Start();
        findTargetPos();
    }

    /// <summary>
    /// The bomb and target decisions run only on the step where the position exactly equals the
    /// target centre. This works because move() never overshoots the target.
    /// </summary>
    void FixedUpdate()
    {
        if (this.alive)
        {
            base.FixedUpdate();
            wait = false;
            tagetPosx = taregtPos.x;
            tagetPosy = taregtPos.y;
            if (this.x == taregtPos.x && this.y == taregtPos.y)
            {
                dirX = 0;
                dirY = 0;

                // Without the alarm power-up, it bombs when a breakable block is adjacent and a
                // safe way out exists. It also bombs when another player stands in its own blast
                // line, provided its own tile is outside every bomb line and holds no explosion.
                if (!bombArlam)
                {
                    if (checkBombing() || (checkKillPlayerRangeBomb() && checkIsSafeWithBomb(row, col) && checkIsSafeWithBombExplosion(row, col)))  // dat bom khi co the nhan them vat pham hoac giet nguoi
                    {
                        bombing();
                    }
                }
                else
                {
                    // With the alarm power-up, a new bomb is placed only if no alarm bomb is
                    // already armed.
                    if (checkBombing() || checkKillPlayerRangeBomb())
                    {
                        if (bombArlamObj == null && checkIsSafeWithBomb(row, col) && checkIsSafeWithBombExplosion(row, col))
                        {
                            bombing();
                        }
                    }

                    // bombing() detonates the armed alarm bomb instead of placing one, so this
                    // fires it as soon as the character is out of every blast line.
                    if (bombArlamObj != null && checkIsSafeWithBomb(row, col))
                    {
                        bombing();
                    }
                }

                // dung lai de kich bom hoac do bom
                if (countBomb >= 1 && checkIsSafeWithBomb(row, col))
                {
                    // Once outside all blast lines, it waits. Without the alarm power-up it waits
                    // only when every bomb slot is used, for example 2 of 2. With the alarm
                    // power-up it always waits, so it can fire the bomb by hand.
                    if (!bombArlam)
                    {
                        if (countBomb == maxBomb)
                        {
                            wait = true;
                        }
                    }
                    else
                    {
                        wait = true;
                    }
                }

                //chon huong va toa do di chuyen

                if (!wait)
                {
                    // A new target is chosen only at a tile centre and only when not waiting.
                    findTargetPos();
                }
                else
                {
                    this.animator.Play("idle_" + idle);
                }
                
            }

            // di chuyen neu ko phai la dung lai kich bom hoac do bom
            if (!wait)
            {
                this.move();
            }
            else
            {
                // While waiting, the alarm bomb is fired as soon as the current tile is clear of
                // every blast line.
                if (bombArlam)
                {
                    if (bombArlamObj != null && checkIsSafeWithBomb(row, col))
                    {
                        bombing();
                    }
                }
            }
            
          
        }

        
    }

    /// <summary>
    /// Picks the next tile from the walkable neighbours by filtering them in stages. It first drops
    /// tiles on a bomb line, then tiles holding an explosion, then the tile just left, and finally
    /// chooses one at random. A stage that would leave nothing keeps the earlier list only while
    /// the current tile is itself unsafe, so the character flees rather than freezes.
    /// </summary>
    public void findTargetPos()
    {
        //tim huong re tiep theo
        List<TaregtPosition> listTaregtPos = getMove();

        // xem huong nao ko bi dinh boom
        List<TaregtPosition> listTaregtPosNotCrashBomb = new List<TaregtPosition>();
        foreach (TaregtPosition i in listTaregtPos)
        {
            if (checkIsSafeWithBomb(i.row, i.col))
            {
                listTaregtPosNotCrashBomb.Add(i);
            }
        }
        // If every neighbour is on a bomb line but the current tile is not, the list is emptied so
        // the character stays put. If the current tile is also on a line, all neighbours are kept
        // because staying is no better.
        if (listTaregtPosNotCrashBomb.Count > 0)
        {
            listTaregtPos = listTaregtPosNotCrashBomb;
        }
        else
        {
            if (checkIsSafeWithBomb(row, col)) // neu cac huong bom rai deu co bom dung yen
            {
                listTaregtPos = new List<TaregtPosition>();
            }
        }

        // xem huong nao ko dinh boom no cua bom
        List<TaregtPosition> listTaregtPosNotCrashBombExplosion = new List<TaregtPosition>();
        foreach (TaregtPosition i in listTaregtPos)
        {
            if (checkIsSafeWithBombExplosion(i.row, i.col))
            {
                listTaregtPosNotCrashBombExplosion.Add(i);
            }
        }
        // The same rule is applied to explosions: stay if the current tile is clear of fire,
        // otherwise keep every option.
        if (listTaregtPosNotCrashBombExplosion.Count > 0)
        {
            listTaregtPos = listTaregtPosNotCrashBombExplosion;
        }
        else
        {
            if (checkIsSafeWithBombExplosion(row, col))
            {
                listTaregtPos = new List<TaregtPosition>();
            }
        }

        // xem tru truong hop bi di chuyen qua lai giua 2 toa do
        if (listTaregtPos.Count > 1 && taregtPosPreview != null)
        {
            // Removes at most one entry, the tile last stood on, and only when another choice
            // remains. The loop stops right after the removal. Example: neighbours A and B, where
            // A was the previous tile, leaves only B.
            foreach (TaregtPosition i in listTaregtPos)
            {
                if (i.row == taregtPosPreview.row && i.col == taregtPosPreview.col)
                {
                    listTaregtPos.Remove(i);
                    break;
                }
            }
        }

        // Records the current tile before the choice, so the next decision can avoid returning
        // here.
        taregtPosPreview = new TaregtPosition(row, col, x, y);

        // chon 1 trong so cac huong
        if (listTaregtPos.Count > 1)
        {
            // Random.Range with int arguments excludes the upper bound, so the index is always
            // valid.
            int random = Random.Range(0, listTaregtPos.Count);

            this.taregtPos = listTaregtPos.ToArray()[random];
            dirX = this.taregtPos.col - this.col;
            dirY = this.taregtPos.row - this.row;
        }
        else if (listTaregtPos.Count == 1)
        {
            this.taregtPos = listTaregtPos.ToArray()[0];
            dirX = this.taregtPos.col - this.col;
            dirY = this.taregtPos.row - this.row;
        }
        else if (listTaregtPos.Count == 0)
        {
            // With no option, the target becomes the current tile, built with no direction. The
            // equality check in FixedUpdate then holds on the next step and the decision is made
            // again.
            this.taregtPos = new TaregtPosition(row, col, x, y);
        }
        
    }

    /// <summary>
    /// Returns false only when a live explosion in GameSetup.listBombExplosion sits on exactly this
    /// tile.
    /// </summary>
    public bool checkIsSafeWithBombExplosion(int row_, int col_)
    {
        foreach (ExplosionScript i in GameSetup.listBombExplosion)
        {
            if (row_ == i.row && col_ == i.col)
                return false;
        }
        return true;
    }

    /// <summary>
    /// A tile is unsafe if it shares a row or column with any bomb and lies within that bomb's
    /// reach, as its getRange reports for each direction. Example: a bomb at (5,5) with reach 2
    /// every way marks (5,3) to (5,7) and (3,5) to (7,5).
    /// </summary>
    public bool checkIsSafeWithBomb(int row_, int col_)
    {
        foreach (BombScript i in GameSetup.listBomb)
        {
            int top = i.row - i.getRange("down");
            int bot = i.row + i.getRange("up");
            int left = i.col - i.getRange("left");
            int right = i.col + i.getRange("right");

            if (row_ == i.row && (left <= col_ && col_ <= right))
                return false;
            if (col_ == i.col && (top <= row_ && row_ <= bot))
                return false;
        }
        return true;
    }
    /*
     *  kiem tra xem co nen dat bom khong
     */
    public bool checkBombing()
    {
        // Map values of 2 or more are breakable blocks, so this requires at least one breakable
        // block in the four neighbouring tiles.
        bool checkMap = false;
        if (GameSetup.map[row][col + 1] >= 2 || GameSetup.map[row][col - 1] >= 2 || GameSetup.map[row - 1][col] >= 2 || GameSetup.map[row + 1][col] >= 2)
        {
            checkMap = true;
        }

        // kiem tra nhưng noi dat bom di duoc con an toan ko
        bool boolSafe = false;

        // Bombing also needs at least one walkable neighbour that is outside every bomb line and
        // free of explosions, as an escape route.
        List<TaregtPosition> listMove = getMove();


        foreach (TaregtPosition i in listMove)
        {
                if (checkIsSafeWithBomb(i.row, i.col) && checkIsSafeWithBombExplosion(i.row, i.col))
                {
                    boolSafe = true;
                    break;
                }
        }

        return (checkMap && boolSafe);
    }

    /*
     * tra ve cac nuoc co the di duoc
     */
    public List<TaregtPosition> getMove()
    {
        // Adds each neighbour whose map value is 1 (grass), in the order right, left, down, up.
        // Lower rows are labelled down and higher rows up, matching the sign move() gives dirY.
        List<TaregtPosition> targetPosList = new List<TaregtPosition>();

        if (GameSetup.map[row][col + 1] == 1)
        {
            float[] g = GameSetup.getXYByRowCol(row, col + 1);
            targetPosList.Add(new TaregtPosition(row, col + 1, g[0], g[1], "right"));
        }
        if (GameSetup.map[row][col - 1] == 1)
        {
            float[] g = GameSetup.getXYByRowCol(row, col - 1);
            targetPosList.Add(new TaregtPosition(row, col -1, g[0], g[1], "left"));
        }
        if (GameSetup.map[row - 1][col] == 1)
        {
            float[] g = GameSetup.getXYByRowCol(row - 1, col);
            targetPosList.Add(new TaregtPosition(row - 1, col, g[0], g[1], "down"));
        }
        if (GameSetup.map[row + 1][col] == 1)
        {
            float[] g = GameSetup.getXYByRowCol(row + 1, col);
            targetPosList.Add(new TaregtPosition(row + 1, col, g[0], g[1], "up"));
        }

        // xem co vat can ko
        List<TaregtPosition> targetPosList1 = new List<TaregtPosition>();
        // A neighbour holding any listed bomb is dropped unless kickBomb is on, because then the
        // character can walk into the bomb and kick it.
        foreach (TaregtPosition i in targetPosList)
        {
            bool boolMove = true;
            foreach (BombScript j in GameSetup.listBomb)
            {
                if (j.row == i.row && j.col == i.col && !kickBomb)
                {
                    boolMove = false;
                }
            }
            if (boolMove)
            {
                targetPosList1.Add(i);
            }
        }

        targetPosList = targetPosList1;

        return targetPosList; // tra ve list cac vi tri xung quanh
    }

    /*
     * kiem tra xem co nguoi choi khac o vi tri hien tai ko
     */
    public bool checkKillPlayer()
    {
        // True when another player, matched by name, stands on the same tile.
        foreach (PlayerScript player in GameSetup.listPlayers)
        {
            if (player.name != this.name && player.row == row && player.col == col)
                return true;
        }
        return false;
    }


    /*
     * tinh blast range theo huong
     */
    public int getRangeBomb(string direc)
    {
        // Walks from the current tile up to bombStrong tiles in one direction and counts how far a
        // blast would reach. Grass continues the walk. A breakable block or a -1 tile stops it and
        // is included. A 0 tile stops it and is excluded. Example: with bombStrong 3, going right
        // over grass then a breakable block gives 2, and grass then a 0 tile gives 1.
        int range = 0; //moi lan tang them blash
        int top_bot_p = 0; // 0 top_bot
        int left_right_p = 0; // 0 left_right

        for (int j = 0; j < bombStrong; j++)                // loop bomb strong
        {
            range += 1;

            //kiem tra huong di
            if (direc == "right")
            {
                left_right_p = range;
            }
            else if (direc == "left")
            {
                left_right_p = -range;
            }
            else if (direc == "up")
            {
                top_bot_p = range;
            }
            else if (direc == "down")
            {
                top_bot_p = -range;
            }



            int value = GameSetup.map[row + top_bot_p][col + left_right_p];

                if (value == 1) // 1 gras ,chay tiep
                {
                    continue;
                }
                else if (value >= 2)  // 2 tuong co the pha duoc
                {
                    break;
                }
                else if (value == -1) // -1 thien cuc
                {
                    break;
                }
                else if (value == 0)  // 0 ko the pha huy
                {
                    range -= 1;
                    break;
                }
        }

        return range;
    }

    /// <summary>
    /// Uses this character's own reach from its current tile. It returns true if any other player
    /// is on the same row within the left–right span, or on the same column within the down–up
    /// span.
    /// </summary>
    public bool checkKillPlayerRangeBomb()
    {
        int top = row - getRangeBomb("down");
        int bot = row + getRangeBomb("up");
        int left = col - getRangeBomb("left");
        int right = col + getRangeBomb("right");

        foreach (PlayerScript player in GameSetup.listPlayers)
        {
            if (player.name != this.name)
            {
                if (row == player.row && (left <= player.col && player.col <= right))
                    return true;

                if (col == player.col && (top <= player.row && player.row <= bot))
                    return true;
            }

        }

        return false;
    }

    public void move()
    {
        // The step is speed times frame time, cut down to the remaining distance so the character
        // lands exactly on the target centre. Example: speed 200 and deltaTime 0.02 give 4 units,
        // but only 3 remain, so the step becomes 3.
        float amountMove = speed * Time.deltaTime;

        float amount1 = Mathf.Abs(tagetPosx - x);
        float amount2 = Mathf.Abs(tagetPosy - y);

        if (amount1 > 0 && amount1 < amountMove)
        {
            amountMove = amount1;
        }
        else if (amount2 > 0 && amount2 < amountMove)
        {
            amountMove = amount2;
        }

        // Only one axis is set here. The other stays at the zero written at the last tile centre.
        // A target with no direction leaves both axes as they were and plays the idle animation.
        if (taregtPos.direction == "up")
        {
            dirY = 1;
        }
        else if (taregtPos.direction == "down")
        {
            dirY = -1;
        }
        else if (taregtPos.direction == "left")
        {
            dirX = -1;
        }
        else if (taregtPos.direction == "right")
        {
            dirX = 1;
        }
        else
        {
            this.animator.Play("idle_" + idle);
        }

        Vector2 newPos = (Vector2)this.transform.localPosition + (new Vector2(amountMove * dirX, amountMove * dirY));

        BombScript obj_bomb = checkPlayerCollisonBomb(newPos);

        // With kick enabled, the move is applied only when no bomb blocks the way; otherwise the
        // bomb is kicked in the direction of this move and the character stays put this tick.
        if (!kickBomb)
        {
            this.transform.localPosition = newPos;
        }

        if (obj_bomb != null)
        {
            if (kickBomb)
            {
                obj_bomb.kickBomb(dirX == 1 ? "right" : dirX == -1 ? "left" : dirY == 1 ? "up" : dirY == -1 ? "down" : idle);
            }
            else
            {
                this.transform.localPosition = newPos;
            }
        }
        else
        {
            this.transform.localPosition = newPos;
        }


        // Facing is remembered in idle so the idle animation keeps pointing the way the character
        // last moved.
        if (dirX == 1)
        {
            this.animator.Play("right");
            idle = "right";
        }
        else if (dirX == -1)
        {
            this.animator.Play("left");
            idle = "left";
        }
        else if (dirY == 1)
        {
            this.animator.Play("up");
            idle = "up";
        }
        else if (dirY == -1)
        {
            this.animator.Play("down");
            idle = "down";
        }
        else
        {
            this.animator.Play("idle_" + idle);
        }

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Pickups and death from explosions are handled by the base class.
        base.OnTriggerEnter2D(other);

        if (other.gameObject.tag == "Bonus")
        {
            if (maxBomb > 1)
            {
            } 
        }
    }

    /// <summary>
    /// A grid cell plus its centre coordinates, and optionally the direction label used to reach it
    /// from the current tile.
    /// </summary>
    public class TaregtPosition
    {
        public TaregtPosition(int row_, int col_, float x_, float y_, string direc_)
        {
            this.row = row_;

            this.col = col_;

            this.x = x_;

            this.y = y_;

            this.direction = direc_;


        }

        /// <summary>
        /// Leaves direction null, which move() treats as no movement.
        /// </summary>
        public TaregtPosition(int row_, int col_, float x_, float y_)
        {
            this.row = row_;

            this.col = col_;

            this.x = x_;

            this.y = y_;
        }

        public int row { get; set; }

        public int col { get; set; }

        public float x { get; set; }

        public float y { get; set; }

        public string direction { get; set; }

        public string directionPreview { get; set; }


    }
}
