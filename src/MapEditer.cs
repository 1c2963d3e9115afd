/*
 * Tile-map editor: OnGUI draws the panels for grid size, tile, bonus and player brushes, player
 * names and save/load, and Update zooms and pans the main camera. GenMap builds one ItemEditer
 * cell per grid slot under layerMap, and each cell gets a back-reference to this editor. LoadMap
 * sizes the grid from a stored level and then fills the cells in the Loadding coroutine. Saving
 * first sets capture, which switches OnGUI to a framing view. Its Save button runs CaptureRect,
 * which writes a PNG and then calls SaveData to write the level as text. Cells are looked up by
 * their row and col fields, not by list index.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;
using System.Collections.Generic;

public class MapEditer : MonoBehaviour
{
    public GUISkin skin;

    public GameObject itemObj;

    public GameObject layerMap;

    public int row;

    public int col;

    public float mapW;

    public float mapH;

    public int level;

    /// <summary>
    /// Tile codes indexed [row][col]; SaveData writes them out row by row.
    /// </summary>
    public int[][] maps;

    /// <summary>
    /// One cell per grid slot, added row by row in GenMap.
    /// </summary>
    public List<ItemEditer> items;

    public List<ItemEditer> bonus;

    public string[] playersNames = new string[] {
        "Player 1",
        "Player 2",
        "Player 3",
        "Player 4",
        "Player 5",
        "Player 6"
    };

    /// <summary>
    /// Placed player cells by slot 0 to 5, matching playersNames by index; null means the slot is
    /// empty, and SaveData writes it as "null".
    /// </summary>
    public ItemEditer[] players = new ItemEditer[6];

    public float speedMoveMap = 50f;

    public float unitZoom = 50f;

    /// <summary>
    /// Brush chosen in the palette; woodType, typeBonus and typePlayer hold the subtype for the
    /// Wood, Bonus and Player brushes.
    /// </summary>
    public ItemEditer.Type type;

    public ItemEditer.TypeItem woodType;

    public ItemEditer.TypeBonus typeBonus;

    public ItemEditer.TypePlayer typePlayer;

    private GUIStyle listStyle = new GUIStyle();

    private bool showBonus = true;

    private bool showPlayer = true;

    private float zoomCapture = 3f;

    private float capW;

    private float capH;

    private float capScale;

    /// <summary>
    /// Mouse position in screen pixels when the right button went down; posCurrent holds the camera
    /// position at that moment, so every drag frame is computed from the start of the drag, not the
    /// previous frame.
    /// </summary>
    public Vector2 mouseClick;

    public bool mouseDrag;

    public Vector2 posCurrent;

    private ComboBox comboBoxLoadLevel;

    private GUIContent[] listMapLoad;

    private TextAsset[] arrTxtMap;

    /// <summary>
    /// While true, OnGUI shows the capture view instead of the editor panels.
    /// </summary>
    public bool capture;

    public Texture2D textureCap;

    private void Awake()
    {
    }

    private void Start()
    {
        int x = 269;
        int y = 174;
        this.capScale = x / y;
        // Capture box size before the first OnGUI frame of capture mode resizes it from
        // zoomCapture.
        this.capW = 269f;
        this.capH = 174f;
        this.LoadComboBoxLevel();
    }

    private void Update()
    {

		// Scrolling up raises orthographicSize, which zooms out; scrolling down zooms in only
		// while the size stays above zero.
		if (Input.GetAxis ("Mouse ScrollWheel") > 0f) {
            Camera.main.orthographicSize += this.unitZoom;
        } else if (Input.GetAxis("Mouse ScrollWheel") < 0f && Camera.main.orthographicSize - this.unitZoom > 0f) {
            Camera.main.orthographicSize -= this.unitZoom;
        }

        if (Input.GetMouseButtonDown(1)) {
            this.mouseClick = Input.mousePosition;
            this.mouseDrag = true;
            this.posCurrent = Camera.main.transform.position;
        }

        if (Input.GetMouseButtonUp(1)) {
            this.mouseDrag = false;
        }
        if (this.mouseDrag)
        {
            Vector2 mousePos = Input.mousePosition;
            // The camera moves opposite to the mouse, one world unit per pixel, so the map follows
            // the cursor; z stays at -100 so the camera remains in front of the map.
            Vector2 cameraPos = this.posCurrent + (this.mouseClick - mousePos);
            Camera.main.transform.position = (Vector3)cameraPos + new Vector3(0f, 0f, -100f);
        }
    }

    /// <summary>
    /// Rebuilds an empty grid of row by col cells and clears all player slots.
    /// </summary>
    public void GenMap()
    {
        this.items = new List<ItemEditer>();
        this.maps = new int[this.row][];
        for (int i = 0; i < this.row; i++)
        {
            this.maps[i] = new int[this.col];
        }
        // Destroyed children are removed at the end of the frame, so the old and new cells briefly
        // coexist under layerMap.
        foreach (Transform child in this.layerMap.transform)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
        for (int j = 0; j < this.row; j++)
        {
            for (int k = 0; k < this.col; k++)
            {
                this.maps[j][k] = 0;
                // Cells sit 70 units apart, with column as x and row as y, so cell (2, 3) is at
                // (210, 140).
                Vector2 pos = new Vector2(k * 70, j * 70);
                GameObject item = UnityEngine.Object.Instantiate(this.itemObj, Vector2.zero, Quaternion.identity) as GameObject;
                item.transform.parent = this.layerMap.transform;
                item.transform.position = pos;
                item.name = string.Concat(j, " - ", k);
                ItemEditer itemEditer = item.GetComponent<ItemEditer>();
                itemEditer.mapEditer = this;
                itemEditer.row = j;
                itemEditer.col = k;
                this.items.Add(itemEditer);
            }
        }
        this.players = new ItemEditer[6];
        this.players[0] = null;
        this.players[1] = null;
        this.players[2] = null;
        this.players[3] = null;
        this.players[4] = null;
        this.players[5] = null;
        this.mapW = this.col * 70;
        this.mapH = this.row * 70;
        // Cells are centred on multiples of 70, so the grid spans -35 to mapW - 35; with col 10,
        // mapW is 700 and the camera x is 315, halfway between the first and last cell centres.
        Camera.main.transform.position = new Vector3(this.mapW / 2f - 35f, this.mapH / 2f - 35f, -100f);
    }

    /// <summary>
    /// The grid width comes from the first row of the level, so each row must be at least that long
    /// and the map must have at least one row.
    /// </summary>
    public void LoadMap(int ll)
    {
        GameMap.Level level = GameMap.loadMapResource(ll);
        this.row = level.map.Length;
        this.col = level.map[0].Length;
        this.GenMap();
        this.level = ll;
        StartCoroutine(this.Loadding(level));
    }

    public IEnumerator Loadding(GameMap.Level level)
    {
        // Cells are filled 0.3 seconds after GenMap instead of in the same call.
        yield return new WaitForSeconds(0.3f);
        int[][] map = level.map;
        for (int rowindex = 0; rowindex < this.row; rowindex++)
        {
            for (int colindex = 0; colindex < this.col; colindex++)
            {
                ItemEditer.TypeItem typeItem = (ItemEditer.TypeItem)map[rowindex][colindex];
                // Each Find scans the whole list, so filling costs cells squared lookups.
                this.items.Find(obj => obj.row == rowindex && obj.col == colindex).ChangeLoad(typeItem);
            }
        }
        // Each bonus entry is {row, col, bonus type}.
        foreach (int[] element in level.bonus)
        {
            ItemEditer.TypeBonus typeBonus = (ItemEditer.TypeBonus)element[2];
            ItemEditer item = this.items.Find(obj => obj.row == element[0] && obj.col == element[1]);
            item.ChangeBonus(typeBonus);
            item.type = ItemEditer.Type.Bonus;
        }
        // playersNames now refers to the level's own array, so the renames below also change
        // level.namePlayers.
        this.playersNames = level.namePlayers;
        int j = 0;
        int k = 0;
        int ct = 0;
        // j is the player slot and k indexes level.players, which holds only the present players.
        // For the names {"A", "null", "B"}, A gets slot 1 with players[0], B gets slot 3 with
        // players[1], and slot 2 becomes "No Name 1".
        foreach (string playerName in this.playersNames)
        {
            if (!playerName.Equals("null"))
            {
                ItemEditer itemEditer = this.items.Find(obj => obj.row == level.players[k].currentRow && obj.col == level.players[k].currentCol);
                itemEditer.ChangePlayer((ItemEditer.TypePlayer)(j + 1));
                itemEditer.type = ItemEditer.Type.Player;
                k++;
            }
            else {
                ct++;
                this.playersNames[j] = "No Name " + ct;
            }
            j++;
        }
    }

    public void SaveData()
    {
        if (this.items.Count == 0)
        {
            return;
        }
        // bonus is emptied before each cell's saveMap runs, so the Bonus line lists only what
        // those calls add.
        this.bonus = new List<ItemEditer>();
        foreach (ItemEditer item in this.items)
        {
            item.saveMap();
        }
        // Each of the six slots adds "name;row;col-" or "null-", so the line always ends with a
        // dash.
        string str = "Players: ";
        for (int i = 0; i < this.players.Length; i++)
        {
            if (this.players[i] != null)
            {
                str = string.Concat(new object[] { str, this.playersNames[i], ";", this.players[i].row, ";", this.players[i].col, "-" });
            }
            else
            {
				str = string.Concat(new object[] {str, "null", "-"});
            }
        }
        str = str + "\r\n";
        str = str + "Bonus: ";
        // Entries are written as "row;col;type" and separated by single spaces, with none after
        // the last entry.
        foreach (ItemEditer itemEditer in this.bonus)
        {
            str = string.Concat(new object[] { str, itemEditer.row, ";", itemEditer.col, ";", (int)itemEditer.typeBonus });
            if (this.bonus.IndexOf(itemEditer) < this.bonus.Count - 1)
            {
                str = str + " ";
            }
        }
        str = str + "\r\n";
        // Grid rows are written as space-separated codes joined by CRLF, with no line break after
        // the last row.
        for (int j = 0; j < this.row; j++)
        {
            for (int k = 0; k < this.col; k++)
            {
                str = str + this.maps[j][k];
                if (k < this.col - 1)
                {
                    str = str + " ";
                }
            }
            if (j < this.row - 1)
            {
                str = str + "\r\n";
            }
        }
        // The Base64 encode and decode go only to the log; the file gets the plain text.
        byte[] bytes = Encoding.UTF8.GetBytes(str);
        string base64 = Convert.ToBase64String(bytes);
        Debug.Log(base64);
        byte[] decodedBytes = Convert.FromBase64String(base64);
        string decoded = Encoding.UTF8.GetString(decodedBytes);
        Debug.Log(decoded);
        // The file is written only in the Windows and macOS editors, to
        // Assets/Resources/Maps/<level>.txt, which overwrites any earlier save of the same level.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            string folder = Application.dataPath + "/Resources/Maps/";
            string path = Path.Combine(folder, this.level + ".txt");
            StreamWriter streamWriter = new StreamWriter(path);
            streamWriter.Write(str);
            streamWriter.Close();
            this.CaptureMap();
        }
    }

    public void CaptureMap()
    {
    }

    public void MoveMap(Vector3 dic)
    {
        Camera.main.transform.position += dic;
    }

    public void Zoom(float zz)
    {
        Camera.main.orthographicSize += zz;
    }

    /// <summary>
    /// Combo box entries are the names of the map text assets. The first entry is the initial
    /// choice, so at least one map asset is needed.
    /// </summary>
    public void LoadComboBoxLevel()
    {
        this.arrTxtMap = GameMap.getTextMap();
        int length = this.arrTxtMap.Length;
        this.listMapLoad = new GUIContent[length];
        for (int i = 0; i < length; i++)
        {
            TextAsset textAsset = this.arrTxtMap[i];
            this.listMapLoad[i] = new GUIContent(string.Empty + textAsset.name);
        }
        this.listStyle.normal.textColor = Color.white;
        this.listStyle.hover.background = new Texture2D(2, 2);
        this.listStyle.padding.bottom = 4;
        this.comboBoxLoadLevel = new ComboBox(new Rect(80f, 22f, 25f, 20f), this.listMapLoad[0], this.listMapLoad, this.listStyle);
    }

    /// <summary>
    /// Renders every camera into an off-screen texture, so the GUI box and buttons drawn in OnGUI
    /// are not in the image. The rectangle is centred on the screen, so the bottom-left origin used
    /// by ReadPixels selects the same area that the box shows. The PNG is saved next to the level
    /// text, and then SaveData writes the level itself.
    /// </summary>
    public IEnumerator CaptureRect(int x_, int y_, int ww_, int hh_)
    {
        // We should only read the screen buffer after rendering is complete
        yield return new WaitForEndOfFrame();
        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
        Texture2D screenShot = new Texture2D(ww_, hh_, TextureFormat.RGB24, false);
        foreach (Camera cam in Camera.allCameras)
        {
            cam.targetTexture = rt;
            cam.Render();
            cam.targetTexture = null;
        }
        RenderTexture.active = rt;
        screenShot.ReadPixels(new Rect(x_, y_, ww_, hh_), 0, 0);
        Camera.main.targetTexture = null;
        // Revert active RenderTexture and free/remove our custom RenderTexture. This is just clean-up work.
        RenderTexture.active = null;
        UnityEngine.Object.Destroy(rt);
        // Encode the PNG and save it.
        byte[] bytes = screenShot.EncodeToPNG();
        UnityEngine.Object.Destroy(screenShot);
        System.IO.File.WriteAllBytes(Application.dataPath + "/Resources/Maps/" + this.level + " capture.png", bytes);
        this.SaveData();
        this.capture = false;
    }

    public void OnGUI()
    {
        GUI.skin = skin;
        // Capture view: a zoom slider, overlay toggles, and a centred framing box with Save and
        // Back buttons.
        if (this.capture) {
            this.zoomCapture = GUI.VerticalSlider(new Rect(10, 10f, 20f, 300f), this.zoomCapture, 1f, 10f);
            GUI.BeginGroup(new Rect(Screen.width - 120, 10f, 500f, 500f));
            this.showBonus = GUI.Toggle(new Rect(25f, 0f, 100f, 20f), this.showBonus, "Show Bonus");
            this.showPlayer = GUI.Toggle(new Rect(25f, 25f, 100f, 20f), this.showPlayer, "Show Player");
            // The overlays are turned on or off on every GUI event, so the toggles take effect at
            // once. Each Bonus or Player cell needs a child named "bonus" or "player".
            if (this.showBonus)
            {
                foreach (ItemEditer item in this.items)
                {
                    if (item.type != ItemEditer.Type.Bonus)
                    {
                        continue;
                    }
                    Transform overlay = item.transform.Find("bonus");
                    overlay.gameObject.SetActive(true);
                }
            }
            else
            {
                foreach (ItemEditer itemEditer in this.items)
                {
                    if (itemEditer.type != ItemEditer.Type.Bonus)
                    {
                        continue;
                    }
                    Transform overlay = itemEditer.transform.Find("bonus");
                    overlay.gameObject.SetActive(false);
                }
            }
            if (this.showPlayer)
            {
                foreach (ItemEditer item in this.items)
                {
                    if (item.type != ItemEditer.Type.Player)
                    {
                        continue;
                    }
                    Transform overlay = item.transform.Find("player");
                    overlay.gameObject.SetActive(true);
                }
            }
            else
            {
                foreach (ItemEditer item in this.items)
                {
                    if (item.type != ItemEditer.Type.Player)
                    {
                        continue;
                    }
                    Transform overlay = item.transform.Find("player");
                    overlay.gameObject.SetActive(false);
                }
            }
            GUI.EndGroup();
            // The box keeps a 134:87 ratio; zoom 3 gives 402 by 261. It grows only while its
            // height fits the screen, and otherwise keeps the last size that fitted.
            if (87f * this.zoomCapture < Screen.height)
            {
                this.capW = 134f * this.zoomCapture;
                this.capH = 87f * this.zoomCapture;
            }
            Rect saveRect = new Rect((Screen.width - this.capW) / 2f + 10f, (Screen.height - this.capH) / 2f + 10f, 40f, 20f);
            Rect backRect = new Rect((Screen.width - this.capW) / 2f + 10f + 45f, (Screen.height - this.capH) / 2f + 10f, 40f, 20f);
            GUI.Box(new Rect(Screen.width / 2 - this.capW / 2f, Screen.height / 2 - this.capH / 2f, this.capW, this.capH), string.Empty);
            if (GUI.Button(saveRect, "Save"))
            {
                // The coroutine reads the frame only after rendering has finished, and capture
                // stays true until it is done.
                StartCoroutine(this.CaptureRect((int)(Screen.width - this.capW) / 2, (int)(Screen.height - this.capH) / 2, (int)this.capW, (int)this.capH));
            }
            if (GUI.Button(backRect, "Back"))
            {
                this.capture = false;
            }
        }
        else {
            // -1 turns on every layer in the culling mask, so the editor camera shows the whole
            // map again.
            Camera.main.cullingMask = -1;
            GUI.BeginGroup (new Rect (0, 10f, 500f, 500f));
            GUI.Label (new Rect (18f, 10f, 40f, 20f), "Row: ");
            string rowText = GUI.TextField (new Rect (50f, 10f, 30f, 20f), this.row + string.Empty);
            int rowValue = 0;
            // A field longer than two digits leaves row unchanged, so the field shows the old
            // value on the next frame.
            if (int.TryParse (rowText, out rowValue) && rowValue >= 0) {
                // Only one- or two-digit input is taken, so the grid is at most 99 by 99.
                // Non-numeric, negative or empty input sets 0.
                if (rowText.Length <= 2) {
                    this.row = rowValue;
                }
            } else {
                this.row = 0;
            }
            GUI.Label (new Rect (82f, 10f, 40f, 20f), "Col: ");
            string colText = GUI.TextField (new Rect (107f, 10f, 30f, 20f), this.col + string.Empty);
            int colValue = 0;
            if (int.TryParse (colText, out colValue) && colValue >= 0) {
                if (colText.Length <= 2) {
                    this.col = colValue;
                }
            } else {
                this.col = 0;
            }
            if (GUI.Button (new Rect (30f, 30f, 87f, 25f), "Gen Map")) {
                this.GenMap ();
            }

            float scale = 1.8f;
            float widthTitle = 15f;
            float heightTitle = 17;
            float distanceColum = 2;
            float distanceRow = 2;
            float x2 = 5f;
            float y2 = 10f;

            int rowindex = 0;
            int colindex = 0;
            GUI.BeginGroup (new Rect (0, 40, 500f, 500f));
            int j = 0;
            // Tile palette: a 2 by 4 button layout in which only indices 0 to 4 get a button.
            // Index 0 is Wall, 1 is Grass, and 2 to 4 are wood types stored in woodType.
            for (int k = 0; k < 2; k++) {
                for (int l = 0; l < 4; l++) {
                    rowindex = k;
                    colindex = l;
                    if (j < 5) {
                        ItemEditer.TypeItem typeItem = (ItemEditer.TypeItem)j;
                        // Button x is (col × 15 + 5 + col × 2) × 1.8, so column 2 starts at 70.2.
                        // The icon sprite is loaded from Resources by the enum name on every GUI
                        // event.
                        if (GUI.Button (new Rect ((colindex * widthTitle + x2 + colindex * distanceRow) * scale, (rowindex * heightTitle + y2 + rowindex * distanceColum) * scale, widthTitle * scale, heightTitle * scale), Resources.Load <Sprite >("map editer/" + typeItem.ToString ()).texture)) {
                            if (j == 0) {
                                this.type = ItemEditer.Type.Wall;
                            } else if (j == 1) {
                                this.type = ItemEditer.Type.Grass;
                            } else {
                                this.type = ItemEditer.Type.Wood;
                                this.woodType = typeItem;
                            }
                        }
                    }
                    j++;
                }
            }
            GUI.EndGroup ();
            GUI.BeginGroup (new Rect (0f, 110f, 500f, 500f));

            scale = 1.8f;
            widthTitle = 15f;
            heightTitle = 17;
            distanceColum = 2;
            distanceRow = 2;
            x2 = 5f;
            y2 = 10f;

            // Bonus palette: indices 1 to 6 cast to TypeBonus; the seventh and eighth slots get no
            // button.
            j = 1;
            for (int k = 0; k < 2; k++) {
                for (int l = 0; l < 4; l++) {
                    rowindex = k;
                    colindex = l;
                    if (j < 7) {
                        ItemEditer.TypeBonus typeBonus = (ItemEditer.TypeBonus)j;
                        if (GUI.Button (new Rect ((colindex * widthTitle + x2 + colindex * distanceRow) * scale, (rowindex * heightTitle + y2 + rowindex * distanceColum) * scale, widthTitle * scale, heightTitle * scale), Resources.Load <Sprite >("map editer/" + typeBonus.ToString ()).texture)) {
                            this.type = ItemEditer.Type.Bonus;
                            this.typeBonus = typeBonus;
                        }
                    }
                    j++;
                }
            }
            GUI.EndGroup ();

            widthTitle = 15f;
            heightTitle = 17;
            distanceColum = 2;
            distanceRow = 2;
            x2 = 5f;
            y2 = 10f;

            GUI.BeginGroup (new Rect (0, 180f, 500f, 500f));
            // Player palette uses the same layout and indices 1 to 6 for TypePlayer.
            j = 1;
            for (int k = 0; k < 2; k++) {
                for (int l = 0; l < 4; l++) {
                    rowindex = k;
                    colindex = l;
                    if (j < 7) {
                        ItemEditer.TypePlayer typePlayer1 = (ItemEditer.TypePlayer)j;
                        if (GUI.Button (new Rect ((colindex * widthTitle + x2 + colindex * distanceRow) * scale, (rowindex * heightTitle + y2 + rowindex * distanceColum) * scale, widthTitle * scale, heightTitle * scale), Resources.Load <Sprite >("map editer/" + typePlayer1.ToString ()).texture)) {
                            this.type = ItemEditer.Type.Player;
                            this.typePlayer = typePlayer1;
                        }
                    }
                    j++;
                }
            }
            GUI.EndGroup ();

            widthTitle = 30f;
            heightTitle = 12;
            distanceColum = 2;
            distanceRow = 2;
            x2 = 5f;
            y2 = 10f;
            // Name fields: a 2 by 3 layout for slots 1 to 6, each shown only once that player has
            // been placed. The y offset of 25 is added before scaling.
            j = 1;
            GUI.BeginGroup (new Rect (0, 205f, 500f, 500f));
            for (int k = 0; k < 2; k++) {
                for (int l = 0; l < 3; l++) {
                    rowindex = k;
                    colindex = l;
                    if (j <= this.players.Length && this.players [j - 1] != null) {
                        this.playersNames [j - 1] = GUI.TextField (new Rect ((colindex * widthTitle + x2 + colindex * distanceRow) * scale, (rowindex * heightTitle + y2 + rowindex * distanceColum + 25) * scale, widthTitle * scale, heightTitle * scale), this.playersNames [j - 1]);
                    }
                    j++;
                }
            }
            GUI.EndGroup ();

            GUI.BeginGroup (new Rect (0, 320f, 500f, 500f));
            GUI.Label (new Rect (5f, 0f, 40f, 20f), "Map: ");
            string levelText = GUI.TextField (new Rect (50f, 0f, 30f, 20f), this.level + string.Empty);
            int levelValue = 0;
            // Any integer is accepted here, negative ones included; text that does not parse sets
            // the level to 0.
            if (int.TryParse (levelText, out levelValue)) {
                this.level = levelValue;
            } else {
                this.level = 0;
            }
            // Save only opens the capture view; the files are written from that view's Save
            // button.
            if (GUI.Button (new Rect (90f, 0f, 50f, 20f), "Save")) {
                this.capture = true;
            }
            GUI.Label (new Rect (5f, 22f, 135f, 20f), "Load Map: ");
            int selectedMap = this.comboBoxLoadLevel.Show ();
            if (GUI.Button (new Rect (110f, 22f, 50f, 20f), "Load")) {
                // The asset name must parse as an integer, or int.Parse throws.
                this.LoadMap (int.Parse (this.arrTxtMap [selectedMap].name));
            }
            GUI.EndGroup ();
            // Closes the outer panel group opened before the Row field.
            GUI.EndGroup ();

            float valueWith = 50;
            GUI.BeginGroup (new Rect (Screen.width - (valueWith + 70), -(valueWith + 20), 300f, 100f));
            GUI.EndGroup ();
        }
    }
}
