/*
 * Drives one character on the tile grid. Each physics step FixedUpdate recomputes speed, updates
 * the grid row and column from the world position, ticks the timed power-ups, and then runs
 * movePlayer. Only the character whose name matches GameSetup.namePlayer[0] reads keyboard,
 * joystick and bomb-button input there; that character's sideways sliding around corners is also
 * computed in movePlayer. Bombs are spawned by bombing(). Triggers apply bonus pickups and death
 * by explosion, and Dead() and WIN() then show the result panel.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour
{

    public Animator animator;

    /// <summary>
    /// Identifies the character. The human player is found by comparing it with
    /// GameSetup.namePlayer[0], and other players are told apart by it.
    /// </summary>
    public string name = string.Empty;

    public int row; // hang

    public int col; // cot

    public float x; // toa do

    public float y; // toa do

    /// <summary>
    /// Blast length given to each new bomb, raised by pickups up to bombStrongMax.
    /// </summary>
    public int bombStrong = 1; //bom do cuc manh

    public int bombStrongMax = 10; //bom do cuc manh max

    public float speed;

    /// <summary>
    /// Base speed. The effective speed is unitSpeed × (1 + unitPlusSpeed × speedCount).
    /// </summary>
    public float unitSpeed = 200;

    public float unitPlusSpeed = 0.2f;

    public int speedCount = 0; // phan tram tang toc

    public int speedCountMax = 6;

    /// <summary>
    /// Bombs currently placed. bombing() refuses to place another once this reaches maxBomb.
    /// </summary>
    public int countBomb; // so luong bom da tha

    public int maxBomb = 1; // so luong bom max


    public int maxBombMax = 10;

    public bool alive = false; // con song??

    public GameObject objBomb; // prefab bom

    public GameObject objExplosion; // prefab ngon lua bom

    public GameObject objJoystickPrefab; //prefab tay cam di chuyen

    public GameObject objBtBombingPrefab; //prefab nut bom

    public CustomJoystick joystick;

    Joystick btBombing;

    /// <summary>
    /// Cooldown flag. bombing() clears it and enableBombing() sets it again 0.2 s later.
    /// </summary>
    bool btbomb = true;

    public bool isArmor = false; //armor mo rong bat tu

    public float timeArmor = 20;

    /// <summary>
    /// Remaining armor time. The power-up is active while this is above 0, and the same holds for
    /// the other underscored timers.
    /// </summary>
    float timeArmor_;

    GameObject objArmor;

    public float timeBombArlam = 20;

    float timeBombArlam_;

    public bool bombArlam;

    /// <summary>
    /// The armed alarm bomb, which the next bombing() call detonates instead of placing a new bomb.
    /// </summary>
    public BombScript bombArlamObj; // bom bao dong

    public float timeKickBomb = 20;

    float timeKickBomb_;

    public bool kickBomb = false;

    public float degressDirection;

    /// <summary>
    /// Last facing direction, used for the idle animation.
    /// </summary>
    string idle = "down";

    public GameObject objDegressDirection;

    public string move = "idle";


    public TextMesh txtName;

    /// <summary>
    /// A bomb the character may walk over without being blocked, until it is no longer in the way.
    /// </summary>
    public BombScript escapeBomb; // bom dang an


    public Sprite winBG;

    public Sprite closeBG;

    AmountBonus iconBonusBombMax;

    AmountBonus iconBonusBombStrong;

    AmountBonus iconBonusSpeed;

    AmountBonus iconBonusArmor;

    AmountBonus iconBonusKickBomb;

    AmountBonus iconBonusBombArlam;


    /// <summary>
    /// Setup runs only for characters already marked alive. It snaps the character to its tile
    /// centre, hides the armor and direction markers, and finds the animator among the children
    /// tagged AnimationPlayer.
    /// </summary>
    public void Start()
    {

        if (alive)
        {
            transform.FindChild("name").GetComponent<TextMesh>().text = name;

            float[] g = GameSetup.getXYByRowCol(row, col);
            x = g[0];
            y = g[1];
            this.transform.localPosition = new Vector2(x, y);

            objArmor = this.transform.FindChild("armor").gameObject;
            objArmor.SetActive(false);

            objDegressDirection = this.transform.FindChild("huong").gameObject;
            objDegressDirection.SetActive(false);

            // The human player gets the on-screen bomb button on Android and iPhone, and the bonus
            // icons on every platform. setIconBonus() needs those icons.
            if (name == GameSetup.namePlayer[0])
            {
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    objDegressDirection.SetActive(true);
                    iTween.FadeTo(objDegressDirection, 0, 0);
                    GameObject btBombing = (GameObject)Instantiate(objBtBombingPrefab);
                    btBombing.name = "Joystick Right";
                    btBombing.GetComponent<GUITexture>().pixelInset = new Rect(Screen.width - 197 - 10, 10, 197, 197);
                    this.btBombing = btBombing.GetComponent<Joystick>();
                    this.btBombing.touchPad = true;
                }

                // Find bonus 
                iconBonusBombMax = GameObject.Find("BonusBombMax").GetComponent<AmountBonus>();
                iconBonusBombStrong = GameObject.Find("BonusBombStrong").GetComponent<AmountBonus>();
                iconBonusSpeed = GameObject.Find("BonusSpeed").GetComponent<AmountBonus>();
                iconBonusArmor = GameObject.Find("BonusArmor").GetComponent<AmountBonus>();
                iconBonusKickBomb = GameObject.Find("BonusKickBomb").GetComponent<AmountBonus>();
                iconBonusBombArlam = GameObject.Find("BonusBombArlam").GetComponent<AmountBonus>();

            }

            // tim animator
            foreach(Transform i in this.transform){
                if (i.tag == "AnimationPlayer")
                {
                    this.animator = i.GetComponent<Animator>();
                }
            }
        }

        


    }

    /// <summary>
    /// Updates row and col from the world position. The draw order comes from the row 35 units
    /// below the position: a lower-numbered row gives a higher sortingOrder, so that character
    /// draws over one further up.
    /// </summary>
    public void getPosRowCol()
    {
        x = this.transform.localPosition.x;
        y = this.transform.localPosition.y;
        int[] a = GameSetup.getRowColByXy(x, y);
        row = a[0];
        col = a[1];
        int[] b = GameSetup.getRowColByXy(x, y - 35);
        animator.renderer.sortingOrder = -b[0];
    }

    /// <summary>
    /// Everything here runs only for the human player. The AI subclass moves through its own code.
    /// </summary>
    public void movePlayer()
    {
        // player nao pai
        if (name == GameSetup.namePlayer[0])
        {
            setIconBonus();

            // Check chien thang bang cach da het nguoi choi
            if (GameSetup.listPlayers.Count == 1 && GameSetup.listPlayers.ToArray()[0].name == GameSetup.namePlayer[0])
            {
                // The game freezes and the win screen appears once the human is the only player
                // left in the list.
                Time.timeScale = 0;
                WIN(true);
            }


            // Dieu khien di chuyen
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // On mobile, the joystick's direction string becomes the move, and the direction
                // marker is placed and rotated to follow the stick.
                if (joystick != null)
                {
                    move = joystick.direction;

                    float newX = joystick.position.x * 100;
                    float newY = joystick.position.y * 100;

                    objDegressDirection.transform.localPosition = new Vector2(0, 35) + new Vector2(newX, newY);
                    objDegressDirection.transform.eulerAngles = new Vector3(0, 0, -joystick.degress);
                }
                else
                {
                    move = "idle";
                    iTween.FadeTo(objDegressDirection, 0, 0);
                }


                if (btBombing != null)
                {
                    if (btBombing.tapCount > 0)
                    {
                        bombing();
                    }
                }

            }

            

            // From here on, x and y are the step direction, -1, 0 or 1, while this.x and this.y
            // remain the position fields.
            int x = 0;

            int y = 0;

           
           
            if (control.bombing())
            {
                bombing();
            }


            // The first matching direction wins, so at most one axis is non-zero. For example,
            // holding up and left moves up.
            if (control.up() || move == "up")
            {
                y = 1;
            }
            else if (control.down() || move == "down")
            {
                y = -1;
            }
            else if (control.left() || move == "left")
            {
                x = -1;
            }
            else if (control.right() || move == "right")
            {
                x = 1;
            }

            // check bomb
            Vector2 newPos = (Vector2)(this.transform.localPosition) + (new Vector2(this.speed * x * Time.deltaTime, this.speed * y * Time.deltaTime));
            // A bomb on the tile ahead blocks the move. A wall blocks it too, but may turn it into
            // a sideways slide.
            BombScript bomb = checkPlayerCollisonBomb(newPos);

            if (bomb == null)
            {
                // check wall
                if (checkPlayerCollisonWall(newPos))
                {
                    // When a wall blocks, the move is cancelled. Then a free tile is sought to
                    // slide toward: first the current tile, if the tile straight ahead is grass,
                    // then one of the two side neighbours. A side neighbour must be grass, have
                    // grass ahead of it, and lie within 75 units of the position on both axes.
                    newPos = (Vector2)this.transform.localPosition;


                    int[] bomPos = null;

                    // delect la ben trai or phai
                    int[] colPos = new int[] { this.row + x, this.col + y};
                    // For a horizontal move these are the tiles one row above and below; for a
                    // vertical move, one column left and right.
                    float[] colxy = GameSetup.getXYByRowCol(colPos[0], colPos[1]);

                    // delect la ben tren or duoi
                    int[] coPos = new int[] { this.row - x, this.col - y};
                    float[] coxy = GameSetup.getXYByRowCol(coPos[0], coPos[1]);

                    int sizeBomb = 75;


                    // xem no nam ben tren or duoi
                    if (GameSetup.map[row + y][col + x] == 1)
                    {
                        bomPos = new int[] { row, col };
                    }
                    else if (GameSetup.map[colPos[0]][colPos[1]] == 1 && Mathf.Abs((colxy[0] - this.x)) < sizeBomb && Mathf.Abs((colxy[1] - this.y)) < sizeBomb)
                    {
                        if (GameSetup.map[colPos[0] + y][colPos[1] + x] == 1)
                        {
                            bomPos = colPos;
                        }
                    }
                    else if (GameSetup.map[coPos[0]][coPos[1]] == 1 && Mathf.Abs((coxy[0] - this.x)) < sizeBomb && Mathf.Abs((coxy[1] - this.y)) < sizeBomb)
                    {
                        if (GameSetup.map[coPos[0] + y][coPos[1] + x] == 1)
                        {
                            bomPos = coPos;
                        }
                    }

                    if (bomPos != null && GameSetup.map[bomPos[0]][bomPos[1]] == 1)
                    {
                        float[] c = GameSetup.getXYByRowCol(bomPos[0], bomPos[1]);
                        int newColPosX = 0;
                        int newColPosY = 0;
                        // The step turns perpendicular, toward the chosen tile's centre. Example:
                        // moving right (x=1) with the tile's centre above gives x=0, y=1, so the
                        // character slides up around the corner.
                        if (x != 0)
                        {
                            newColPosY = ((c[1] - this.y) > 0) ? 1 : -1;
                        }
                        else
                        {
                            newColPosX = ((c[0] - this.x) > 0) ? 1 : -1;
                        }

                        x = newColPosX;
                        y = newColPosY;

                        newPos = (Vector2)(this.transform.localPosition) + (new Vector2(this.speed * x * Time.deltaTime, this.speed * y * Time.deltaTime));
                    }

                }




                this.transform.localPosition = newPos;
            }
            else
            {
                // A blocking bomb is kicked in the step direction when kickBomb is active.
                // Otherwise the character simply stays in place.
                if (kickBomb)
                {
                    bomb.kickBomb(x == 1 ? "right" : x == -1 ? "left" : y == 1 ? "up" : y == -1 ? "down" : idle);
                }
            }



            // The animation follows the possibly redirected step. Facing is stored so idle keeps
            // the last direction.
            if (x == 1)
            {
                this.animator.Play("right");
                idle = "right";
            }
            else if (x == -1)
            {
                this.animator.Play("left");
                idle = "left";
            }
            else if (y == 1)
            {
                this.animator.Play("up");
                idle = "up";
            }
            else if (y == -1)
            {
                this.animator.Play("down");
                idle = "down";
            }
            else
            {
                this.animator.Play("idle_" + idle);
            }
        }
    }



    /// <summary>
    /// Returns the live bomb on the tile that new_pos would enter. The bomb recorded in escapeBomb
    /// is ignored, so the player can walk off it; once no bomb is in the way, that record is cleared
    /// for good.
    /// </summary>
    public BombScript checkPlayerCollisonBomb(Vector2 new_pos)
    {
        int[] pos = GameSetup.getRowColByXy(new_pos.x, new_pos.y);
        foreach (BombScript i in GameSetup.listBomb)
        {
            if (i != null)
            {
                if (i.alive)
                {
                    int[] pos_bomb = GameSetup.getRowColByObj(i.gameObject);

                    if (pos[0] == pos_bomb[0] && pos[1] == pos_bomb[1])
                    {
                        if (escapeBomb != null && escapeBomb == i)
                        {
                            return null;
                        }
                        else
                        {
                            return i;
                        }

                    }
                }
            }

        }

        if (escapeBomb != null)
        {
            escapeBomb = null;
        }

        return null;
    }

    public bool checkPlayerCollisonWall(Vector2 new_pos)
    {
        // The character is tested as a 45 by 45 box centred on the new position against every wall
        // as a 70 by 70 box centred on the wall.
        var obj1 = new Rect(new_pos.x, new_pos.y, 45, 45);

        foreach (GameObject i in GameSetup.listWall)
        {
            var obj2 = new Rect(i.transform.localPosition.x, i.transform.localPosition.y, 70, 70);
       
            bool tt = this.collision2Obj(obj1, obj2);
            if (tt)
            {
                return true;
            }
        }

        return false;
    }

    public bool collision2Obj(Rect  obj1,  Rect  obj2)
    {
        // Both rects are read as centred on their x and y. They overlap unless one lies strictly
        // beyond the other on some side, so boxes that only touch count as colliding. Example: a
        // 45-wide box at 0 spans -22.5 to 22.5, and a 70-wide box at 57.5 starts at 22.5, so the
        // result is true.
        float z1 = obj1.x - (obj1.width/2);
        float z2 = obj1.y - (obj1.height/2);
        float z3 = z1 + obj1.width;
        float z4 = z2 + obj1.height;


        float x1 = obj2.x - (obj2.width/2);
        float x2 = obj2.y - (obj2.height / 2);
        float x3 = x1 + obj2.width;
        float x4 = x2 + obj2.height;



        if (z4 < x2) //obj1 duoi obj2
            return false;
        if (z2 > x4) //obj1 tren obj2
            return false;
        if (z3 < x1) //obj1 trai obj2
            return false;
        if (z1 > x3) //obj1 phai obj2
            return false;
        
       
        return true;
    }

    public void setIconBonus()
    {
        // The speed icon shows the level as speedCount + 1, and the timed icons show whole seconds
        // left.
        iconBonusBombMax.amount = this.maxBomb;

        iconBonusBombStrong.amount = this.bombStrong;

        iconBonusSpeed.amount = (this.speedCount + 1);

        iconBonusArmor.amount = Mathf.RoundToInt(timeArmor_);

        iconBonusKickBomb.amount = Mathf.RoundToInt(timeKickBomb_);

        iconBonusBombArlam.amount = Mathf.RoundToInt(timeBombArlam_);
    }

    /// <summary>
    /// The countdown is reduced after the flag is set. For example, 0.01 s left with a 0.02 s step
    /// keeps the power-up active this step, reaches -0.01, and turns it off on the next step.
    /// </summary>
    public void countBonusTime()
    {
        // Each power-up is active while its countdown stays above 0. The countdown ticks here,
        // each step, for every living player, AI included.
        if (timeBombArlam_ <= 0)
        {
            this.bombArlam = false;
        }
        else
        {
            this.bombArlam = true;
            this.timeBombArlam_ -= Time.deltaTime;
        }

        float barBombArlam = timeBombArlam_ / timeBombArlam;

        if (timeKickBomb_ <= 0)
        {
            this.kickBomb = false;
        }
        else
        {
            this.kickBomb = true;
            this.timeKickBomb_ -= Time.deltaTime;
        }

        barBombArlam = timeKickBomb_ / timeKickBomb;

        if (timeArmor_ <= 0)
        {
            this.isArmor = false;
            objArmor.SetActive(false);
        }
        else
        {
            this.isArmor = true;
            objArmor.SetActive(true);
            this.timeArmor_ -= Time.deltaTime;
        }

        barBombArlam = timeArmor_ / timeArmor;
    }

    public void FixedUpdate()
    {
        if (this.alive)
        {
            // Example: 200 × (1 + 0.2 × 2) = 280 at speed level 2.
            speed = unitSpeed * (1 + unitPlusSpeed * speedCount);

            // The row and column must be current before the timers and movement run. The AI
            // subclass also reads them after this call.
            getPosRowCol();

            countBonusTime();

            movePlayer();
        }
    }



    /// <summary>
    /// Any listed bomb on the tile blocks a new one.
    /// </summary>
    public bool canBombing(int row, int col)
    {

        foreach (BombScript i in GameSetup.listBomb)
        {
            if (i.row == row && i.col == col)
            {
                return false;
            }
        }
        return true;
    }

    public void enableBombing()
    {
        btbomb = true;
    }

    public void bombing()
    {

        // Calls within 0.2 s of the last one are ignored, so a held key or a repeated tap does not
        // drop a bomb every step.
        if (!btbomb)
            return;



        //prevent wait for disable bomb
        btbomb = false;
        Invoke("enableBombing", 0.2f);

        bool boolBombArlam = true;
        // With an alarm bomb armed, this call only detonates it and clears the reference. No new
        // bomb is placed in the same call.
        if (bombArlamObj != null)
        {
            bombArlamObj.explosion();
            bombArlamObj = null;
            boolBombArlam = false;
        }

        // A bomb is placed only on a tile with no listed bomb, with a free slot (countBomb below
        // maxBomb), and while alive.
        if (boolBombArlam && canBombing(this.row, this.col) && this.countBomb < this.maxBomb && this.alive)
        {
            this.countBomb += 1;

            GameObject obj = (GameObject)Object.Instantiate(objBomb,
                                                this.transform.position,
                                                Quaternion.identity);

            // The bomb is parented to the same parent as the character, so it stays where it was
            // dropped instead of moving with the character.
            obj.transform.parent = this.transform.parent;


            BombScript bomb = obj.GetComponent<BombScript>();

            bomb.alive = true;
            bomb.row = this.row;
            bomb.col = this.col;
            bomb.parent = this;
            bomb.objExplosion = this.objExplosion;
            bomb.length = bombStrong;

            // bat bom bao dong
            if (bombArlam)
            {
                // While the alarm power-up is active, each new bomb becomes the one armed for
                // manual detonation.
                bomb.bombArlam = true;
                this.bombArlamObj = bomb;
            }
        }

       

    }

    public void OnTriggerEnter2D(Collider2D other)
    {

        if (this.alive)
        {
            if (other.gameObject.tag == "Bonus")
            {
                BonusScrpit bonus = other.gameObject.GetComponent<BonusScrpit>();

                if (bonus.idBonus == GameSetup.ObjBonusDefine.bonusSpeed())
                {
                    // The speed level and the animation speed rise together, only while below
                    // speedCountMax. At the cap both stay unchanged.
                    if (this.speedCount + 1 <= speedCountMax)
                        this.GetComponentInChildren<Animator>().speed += 0.2f;
                    this.speedCount = (this.speedCount + 1 <= speedCountMax) ? this.speedCount + 1 : this.speedCount;
                }
                else if (bonus.idBonus == GameSetup.ObjBonusDefine.bonusBombStrong())
                {
                    // Blast strength and bomb count each rise by one, up to their maximums.
                    this.bombStrong = (this.bombStrong + 1 <= this.bombStrongMax) ? this.bombStrong + 1 : this.bombStrong;
                }
                else if (bonus.idBonus == GameSetup.ObjBonusDefine.bonusBombCount())
                {
                    this.maxBomb = (this.maxBomb + 1 <= this.maxBombMax) ? this.maxBomb + 1 : this.maxBomb;
                }
                else if (bonus.idBonus == GameSetup.ObjBonusDefine.bonusArmor())
                {
                    // Timed pickups reset their countdown to the full duration rather than adding
                    // to the time left.
                    this.timeArmor_ = this.timeArmor;
                }
                else if (bonus.idBonus == GameSetup.ObjBonusDefine.bonusBombAlarm())
                {
                    this.timeBombArlam_ = this.timeBombArlam;
                }
                else if (bonus.idBonus == GameSetup.ObjBonusDefine.bonusBombKick())
                {
                    this.timeKickBomb_ = this.timeKickBomb;
                }


                // Every bonus object touched is destroyed, whether or not its kind was recognised.
                Object.Destroy(other.gameObject);
            }

            // Touching an explosion kills the character unless armor is active.
            if (other.gameObject.tag == "Explosion" && !this.isArmor)
            {
                this.GetComponentInChildren<SpriteRenderer>().renderer.sortingOrder = 0;
                animator.Play("dead");
                // Removing the character from the list and clearing alive stops the AI targeting
                // and movement at once. The object itself is destroyed one second later, in
                // Dead().
                GameSetup.listPlayers.Remove(this);
                this.alive = false;
                Invoke("Dead", 1);

            }
        }


    }

    /// <summary>
    /// A dead human player gets the lose panel. A dead AI sets off any alarm bomb it still had
    /// armed.
    /// </summary>
    public void Dead()
    {
        Object.Destroy(this.gameObject);

        if (this.name == GameSetup.namePlayer[0])
        {
            WIN();
        }
        else
        {
            if (bombArlamObj != null)
            {
                bombArlamObj.explosion();
            }
        }
    }

    public void WIN(bool flag = false)
    {
        // The same panel is used for both outcomes. flag only chooses the win or the lose
        // background, and for a win it adds a high-score entry.
        GameObject objLose = Camera.main.transform.Find("Lose").gameObject;
        objLose.gameObject.SetActive(true);
        Camera.main.transform.Find("Button").gameObject.SetActive(false);
        GameSetup.clickWindow.SetActive(false);


        objLose.transform.Find("bonus").Find("BonusBombMax").GetComponent<AmountBonus>().amount = this.maxBomb;
        objLose.transform.Find("bonus").Find("BonusBombStrong").GetComponent<AmountBonus>().amount = this.bombStrong;
        objLose.transform.Find("bonus").Find("BonusSpeed").GetComponent<AmountBonus>().amount = this.speedCount + 1;


        if (flag)
        {
            Debug.Log("Chien thang");
            objLose.transform.Find("bg").GetComponent<SpriteRenderer>().sprite = this.winBG;
            // The won match's time goes on the map's high-score board.
            HighScore board = Resources.Load<GameObject>("Prefabs/HighScore/HighScore").GetComponent<HighScore>();
            // Stores the match time, GameSetup.timePlay as a whole number, under the current map's
            // name.
            board.loadListHighScore();
            board.addWithName(GameSetup._this.level.nameMap, (int)GameSetup.timePlay);
        }
        else
        {
            Debug.Log("Thua ");
            objLose.transform.Find("bg").GetComponent<SpriteRenderer>().sprite = this.closeBG;
        }
    }

    /// <summary>
    /// Reads arrow keys or WASD, and Space for bombing. Each direction check records the last
    /// pressed direction in direc.
    /// </summary>
    private class control
    {
        public static string direc = "idle";
        public static bool up()
        {
            if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
            {
                direc = "up";
                return true;
            }
            else
                return false;
        }

        public static bool down()
        {
            if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
            {
                direc = "down";
                return true;
            }
            else
                return false;
        }

        public static bool left()
        {
            if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
            {
                direc = "left";
                return true;
            }
            else
                return false;
        }

        public static bool right()
        {
            if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
            {
                direc = "right";
                return true;
            }
            else
                return false;
        }

        public static bool bombing()
        {
            if (Input.GetKey(KeyCode.Space))
                return true;
            else
                return false;
        }

        public static string direction()
        {
            return direc;
        }

    }
}
