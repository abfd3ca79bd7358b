/*
 * Animates the reward tallies for a quest dungeon and lays out the collected materials as a row of
 * icon panels that can be scrolled sideways. Gold and the three item tiers each keep a shown
 * value, a target total and a growing step. The Add methods raise a total, and Update counts the
 * shown value up toward it each frame. Init takes gold and materials from QuestDungeonView's
 * backups and rebuilds the material row. GetMaterialAdd appends panels for an action of the
 * current step. GetMaterialAdd and OnSwipe set a scroll target that Update eases
 * _materialPanelList toward, and both bound it by the panel count in _materialList.
 */
namespace ViewLogic
{
    using Error;
    using System.Collections.Generic;
    using UnityEngine;

    public class QuestDungeonRewardManager : SingletonMonoBehaviourFast<QuestDungeonRewardManager>
    {
        [SerializeField]
        private UILabel _silverItemLabel;
        [SerializeField]
        private UILabel _goldItemLabel;
        [SerializeField]
        private UILabel _platinumLabel;
        [SerializeField]
        private UILabel _goldLabel;

        /// <summary>
        /// Each item tier uses three fields. Num is the shown count and Total is the count it
        /// climbs to. Add is a float step whose whole part is added to Num on each frame that Num
        /// is below Total.
        /// </summary>
        public int _silverItemNum;
        public int _silverItemTotal;
        public float _silverItemAdd;
        public int _goldItemNum;
        public int _goldItemTotal;
        public float _goldItemAdd;
        public int _platinumItemNum;
        public int _platinumItemTotal;
        public float _platinumItemAdd;

        /// <summary>
        /// Gold uses the same three-field scheme as the items, but only its total is public.
        /// </summary>
        private int _goldNum;
        public int _goldTotal;
        private float _goldAdd;

        [SerializeField]
        private GameObject _materialBase;
        [SerializeField]
        private GameObject _materialPanelList;
        /// <summary>
        /// This is the target local position for _materialPanelList. Only x is ever changed, and
        /// Update eases the list toward this value every frame.
        /// </summary>
        private Vector3 _materialListPosition;
        /// <summary>
        /// Holds panels in creation order. Count is both the slot index for the next panel and the
        /// input to the scroll bounds.
        /// </summary>
        private List<GameObject> _materialList = new List<GameObject>();
        /// <summary>
        /// Holds one id per collected unit, so duplicates are kept rather than grouped.
        /// </summary>
        public List<string> _getMaterialIDList = new List<string>();

        public void Init()
        {
            // Shown and total gold both start at the backup value, so Update has nothing to count.
            // The "0" written here is replaced by the tick below.
            this._goldTotal = QuestDungeonView._GoldBackup;
            this._goldNum = QuestDungeonView._GoldBackup;
            this._goldAdd = 0f;
            this._goldLabel.text = "0";
            // Item Num fields are not reset here, so the shown counts carry whatever Num already
            // holds. The unpadded labels set here are rewritten, zero-padded, by the tick below.
            this._silverItemAdd = 0f;
            this._silverItemLabel.text = "x" + this._silverItemTotal.ToString();
            this._goldItemAdd = 0f;
            this._goldItemLabel.text = "x" + this._goldItemTotal.ToString();
            this._platinumItemAdd = 0f;
            this._platinumLabel.text = "x" + this._platinumItemTotal.ToString();

            // Runs one frame's count step at once. Add was just set to 0, so (int)(deltaTime*4) is
            // 0 for any frame under 0.25, and Num changes only when it exceeds Total and gets
            // clamped.
            this._goldAdd += Time.deltaTime * 4f;
            this._goldNum += (int)this._goldAdd;
            if (this._goldNum > this._goldTotal)
            {
                this._goldNum = this._goldTotal;
            }
            string str = string.Empty;
            str += this._goldNum.ToString();
            this._goldLabel.text = str;
            this._silverItemAdd += Time.deltaTime * 4f;
            this._silverItemNum += (int)this._silverItemAdd;
            if (this._silverItemNum > this._silverItemTotal)
            {
                this._silverItemNum = this._silverItemTotal;
            }
            str = string.Empty;
            // Pads the count to three digits: 7 becomes "x007" and 42 becomes "x042". At four or
            // more digits the loop runs zero times, so 1234 becomes "x1234".
            for (int i = 1; i <= (3 - this._silverItemNum.ToString().Length); i++)
            {
                str = str + "0";
            }
            str = str + this._silverItemNum.ToString();
            this._silverItemLabel.text = "x" + str;
            this._goldItemAdd += Time.deltaTime * 4f;
            this._goldItemNum += (int)this._goldItemAdd;
            if (this._goldItemNum > this._goldItemTotal)
            {
                this._goldItemNum = this._goldItemTotal;
            }
            str = string.Empty;
            for (int j = 1; j <= (3 - this._goldItemNum.ToString().Length); j++)
            {
                str = str + "0";
            }
            str = str + this._goldItemNum.ToString();
            this._goldItemLabel.text = "x" + str;
            this._platinumItemAdd += Time.deltaTime * 4f;
            this._platinumItemNum += (int)this._platinumItemAdd;
            if (this._platinumItemNum > this._platinumItemTotal)
            {
                this._platinumItemNum = this._platinumItemTotal;
            }
            str = string.Empty;
            for (int k = 1; k <= (3 - this._platinumItemNum.ToString().Length); k++)
            {
                str = str + "0";
            }
            str = str + this._platinumItemNum.ToString();
            this._platinumLabel.text = "x" + str;

            // Resets the scroll target to the origin; Init does not move it past zero even when
            // more than six panels are built.
            this._materialListPosition = new Vector3(0f, 0f, 0f);
            if (QuestDungeonView._GetMaterialListBackup != null)
            {
                // Groups the backup list by id, so ["a","b","a"] becomes a:2, b:1.
                Dictionary<string, int> dictionary = new Dictionary<string, int>();
                foreach (string materialId in QuestDungeonView._GetMaterialListBackup)
                {
                    if (dictionary.ContainsKey(materialId))
                    {
                        dictionary[materialId]++;
                    }
                    else
                    {
                        dictionary[materialId] = 1;
                    }
                }
                foreach (KeyValuePair<string, int> pair in dictionary)
                {
                    // Splits a count into bundle panels. For 27, tens is 2 and remainder is 7,
                    // which gives an "x20" panel, an "x5" panel and two plain panels. That is four
                    // panels standing for 27 units.
                    int tens = 0;
                    int remainder = 0;
                    int count = pair.Value;
                    tens = count / 10;
                    remainder = count % 10;
                    if (count >= 10)
                    {
                        // Every panel gets a base x of 400 and a moved x of -70 plus 30 per panel
                        // already listed. Index 0 lands at -70 and index 3 at 20. Start time is 0
                        // here, while GetMaterialAdd staggers it.
                        GameObject panel = Object.Instantiate<GameObject>(this._materialBase);
                        panel.transform.parent = this._materialPanelList.transform;
                        panel.transform.localScale = new Vector3(1f, 1f, 1f);
                        panel.GetComponent<SlideObject>()._basePositionX = 400;
                        panel.GetComponent<SlideObject>()._basePositionY = 0;
                        panel.GetComponent<SlideObject>()._movedPositionX = -70 + (this._materialList.Count * 30);
                        panel.GetComponent<SlideObject>()._movedPositionY = 0;
                        panel.GetComponent<SlideObject>()._startTime = 0f;
                        panel.GetComponent<SlideObject>().Init();
                        panel.GetComponent<SlideObject>()._StartAnimation = true;
                        // The icon prefab is loaded from Resources for each panel, parented at the
                        // panel's origin, and given the id, a caption and the contents list.
                        GameObject icon = Object.Instantiate(Resources.Load("Prefab/UseBasePrefab/MaterialIcon")) as GameObject;
                        icon.transform.parent = panel.transform;
                        icon.transform.localScale = new Vector3(1f, 1f, 1f);
                        icon.transform.localPosition = new Vector3(0f, 0f, 0f);
                        // One panel carries all whole tens, so tens 2 shows "x20" and tens 3 shows
                        // "x30".
                        icon.GetComponent<MaterialIcon>().Init(pair.Key, "x" + (10 * tens).ToString(), QuestDungeonViewManager.QuestDungeonLocalData.contents_list);
                        this._materialList.Add(panel);
                    }
                    if (remainder >= 5)
                    {
                        GameObject panel = Object.Instantiate<GameObject>(this._materialBase);
                        panel.transform.parent = this._materialPanelList.transform;
                        panel.transform.localScale = new Vector3(1f, 1f, 1f);
                        panel.GetComponent<SlideObject>()._basePositionX = 400;
                        panel.GetComponent<SlideObject>()._basePositionY = 0;
                        panel.GetComponent<SlideObject>()._movedPositionX = -70 + (this._materialList.Count * 30);
                        panel.GetComponent<SlideObject>()._movedPositionY = 0;
                        panel.GetComponent<SlideObject>()._startTime = 0f;
                        panel.GetComponent<SlideObject>().Init();
                        panel.GetComponent<SlideObject>()._StartAnimation = true;
                        GameObject icon = Object.Instantiate(Resources.Load("Prefab/UseBasePrefab/MaterialIcon")) as GameObject;
                        icon.transform.parent = panel.transform;
                        icon.transform.localScale = new Vector3(1f, 1f, 1f);
                        icon.transform.localPosition = new Vector3(0f, 0f, 0f);
                        // A remainder of 5 to 9 gives one "x5" panel plus remainder minus 5 plain
                        // panels. For example, 7 gives "x5" and two plain panels.
                        icon.GetComponent<MaterialIcon>().Init(pair.Key, "x" + 5.ToString(), QuestDungeonViewManager.QuestDungeonLocalData.contents_list);
                        this._materialList.Add(panel);
                        for (int m = 0; m < (remainder - 5); m++)
                        {
                            panel = Object.Instantiate<GameObject>(this._materialBase);
                            panel.transform.parent = this._materialPanelList.transform;
                            panel.transform.localScale = new Vector3(1f, 1f, 1f);
                            panel.GetComponent<SlideObject>()._basePositionX = 400;
                            panel.GetComponent<SlideObject>()._basePositionY = 0;
                            panel.GetComponent<SlideObject>()._movedPositionX = -70 + (this._materialList.Count * 30);
                            panel.GetComponent<SlideObject>()._movedPositionY = 0;
                            panel.GetComponent<SlideObject>()._startTime = 0f;
                            panel.GetComponent<SlideObject>().Init();
                            panel.GetComponent<SlideObject>()._StartAnimation = true;
                            icon = Object.Instantiate(Resources.Load("Prefab/UseBasePrefab/MaterialIcon")) as GameObject;
                            icon.transform.parent = panel.transform;
                            icon.transform.localScale = new Vector3(1f, 1f, 1f);
                            icon.transform.localPosition = new Vector3(0f, 0f, 0f);
                            icon.GetComponent<MaterialIcon>().Init(pair.Key, string.Empty, QuestDungeonViewManager.QuestDungeonLocalData.contents_list);
                            this._materialList.Add(panel);
                        }
                    }
                    else
                    {
                        // A remainder of 0 to 4 gives one plain panel per unit, so 0 gives none. A
                        // count of exactly 10 therefore makes only the "x10" panel.
                        for (int n = 0; n < remainder; n++)
                        {
                            GameObject panel = Object.Instantiate<GameObject>(this._materialBase);
                            panel.transform.parent = this._materialPanelList.transform;
                            panel.transform.localScale = new Vector3(1f, 1f, 1f);
                            panel.GetComponent<SlideObject>()._basePositionX = 400;
                            panel.GetComponent<SlideObject>()._basePositionY = 0;
                            panel.GetComponent<SlideObject>()._movedPositionX = -70 + (this._materialList.Count * 30);
                            panel.GetComponent<SlideObject>()._movedPositionY = 0;
                            panel.GetComponent<SlideObject>()._startTime = 0f;
                            panel.GetComponent<SlideObject>().Init();
                            panel.GetComponent<SlideObject>()._StartAnimation = true;
                            GameObject icon = Object.Instantiate(Resources.Load("Prefab/UseBasePrefab/MaterialIcon")) as GameObject;
                            icon.transform.parent = panel.transform;
                            icon.transform.localScale = new Vector3(1f, 1f, 1f);
                            icon.transform.localPosition = new Vector3(0f, 0f, 0f);
                            icon.GetComponent<MaterialIcon>().Init(pair.Key, string.Empty, QuestDungeonViewManager.QuestDungeonLocalData.contents_list);
                            this._materialList.Add(panel);
                        }
                    }
                }
                // Appends the ungrouped ids to whatever _getMaterialIDList already holds; the list
                // is not cleared first.
                foreach (string materialId in QuestDungeonView._GetMaterialListBackup)
                {
                    this._getMaterialIDList.Add(materialId);
                }
            }
        }

        /// <summary>
        /// Raising the total makes Update start counting again. Resetting the step to 1 makes the
        /// first frame add at least 1. A "+n" popup is shown on the gold label through HUDManager.
        /// </summary>
        public void AddGold(int add)
        {
            this._goldTotal += add;
            this._goldAdd = 1f;
            HUDManager.ShowHUD(this._goldLabel.gameObject, "+" + add.ToString(),
                new Vector3(-30f, 20f, 0f), new Vector3(0f, 15f, 0f), Color.white, 2f, 0.5f);
        }

        /// <summary>
        /// Works the same way as AddGold for the silver tier, with a different popup offset.
        /// </summary>
        public void AddsilverItem(int add)
        {
            this._silverItemTotal += add;
            this._silverItemAdd = 1f;
            HUDManager.ShowHUD(this._silverItemLabel.gameObject, "+" + add.ToString(),
                new Vector3(0f, 10f, 0f), new Vector3(0f, 15f, 0f), Color.white, 2f, 0.5f);
        }

        /// <summary>
        /// Works the same way as AddGold for the gold item tier.
        /// </summary>
        public void AddgoldItem(int add)
        {
            this._goldItemTotal += add;
            this._goldItemAdd = 1f;
            HUDManager.ShowHUD(this._goldItemLabel.gameObject, "+" + add.ToString(),
                new Vector3(0f, 10f, 0f), new Vector3(0f, 15f, 0f), Color.white, 2f, 0.5f);
        }

        /// <summary>
        /// Works the same way as AddGold for the platinum tier.
        /// </summary>
        public void AddplatinumItem(int add)
        {
            this._platinumItemTotal += add;
            this._platinumItemAdd = 1f;
            HUDManager.ShowHUD(this._platinumLabel.gameObject, "+" + add.ToString(),
                new Vector3(0f, 10f, 0f), new Vector3(0f, 15f, 0f), Color.white, 2f, 0.5f);
        }

        /// <summary>
        /// Adds one plain panel and one id per unit of the material in action index of the current
        /// step. The lookup goes through QuestDungeonStepControl's _nowStep, so it reads whichever
        /// step is current when called.
        /// </summary>
        public void GetMaterialAdd(int index)
        {
            // The count string is parsed again on every pass of the loop condition. A non-numeric
            // value makes int.Parse throw, and a value of 0 or below adds nothing.
            for (int i = 0; i < int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonStepControl.Instance._nowStep].action_type_list[index].material_data.material_count); i++)
            {
                GameObject target = Object.Instantiate<GameObject>(this._materialBase);
                target.transform.parent = this._materialPanelList.transform;
                target.transform.localScale = new Vector3(1f, 1f, 1f);
                target.GetComponent<SlideObject>()._basePositionX = 400;
                target.GetComponent<SlideObject>()._basePositionY = 0;
                target.GetComponent<SlideObject>()._movedPositionX = -70 + (this._materialList.Count * 30);
                target.GetComponent<SlideObject>()._movedPositionY = 0;
                // Staggers the panels of one call as 0, 0.1, 0.2 and so on.
                target.GetComponent<SlideObject>()._startTime = 0.1f * i;
                target.GetComponent<SlideObject>().Init();
                target.GetComponent<SlideObject>()._StartAnimation = true;
                GameObject icon = Object.Instantiate(Resources.Load("Prefab/UseBasePrefab/MaterialIcon")) as GameObject;
                icon.transform.parent = target.transform;
                icon.transform.localScale = new Vector3(1f, 1f, 1f);
                icon.transform.localPosition = new Vector3(0f, 0f, 0f);
                icon.GetComponent<MaterialIcon>().Init(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonStepControl.Instance._nowStep].action_type_list[index].material_data.material_id, string.Empty, QuestDungeonViewManager.QuestDungeonLocalData.contents_list);
                this._getMaterialIDList.Add(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonStepControl.Instance._nowStep].action_type_list[index].material_data.material_id);
                this._materialList.Add(target);
            }
            // Six 30-wide slots fit before scrolling is needed. With 8 panels the target x is
            // -(240-180) = -60, so panels 2 to 7 sit where panels 0 to 5 started.
            if (this._materialList.Count > 6)
            {
                this._materialListPosition.x = -(this._materialList.Count * 30 - 180);
            }
        }

        /// <summary>
        /// Moves the scroll target one 30-unit slot per swipe, but only for a selected gesture and
        /// only once there are more than six panels.
        /// </summary>
        private void OnSwipe(SwipeGesture gesture)
        {
            if (gesture.Selection)
            {
                if (gesture.Direction == FingerGestures.SwipeDirection.Left)
                {
                    if ((this._materialList.Count > 6))
                    {
                        Debug.Log(this._materialList.Count.ToString());
                        Vector3 localPosition = this._materialPanelList.transform.localPosition;
                        // Checks against the current position, not the target. With 8 panels the
                        // limit is 60: at x=0, 30<=60 lets the list move, and at x=-60, 90>60 only
                        // logs.
                        if ((-localPosition.x + 30f) <= (this._materialList.Count * 30 - 180))
                        {
                            this._materialListPosition.x -= 30f;
                        }
                        else
                        {
                            Debug.Log("右端だよ");
                        }
                    }
                }
                if ((gesture.Direction == FingerGestures.SwipeDirection.Right) && (this._materialList.Count > 6))
                {
                    // At x=0, -30 is below zero so it only logs. At x=-60 the result is 30, so the
                    // target moves back by 30.
                    if ((-this._materialPanelList.transform.localPosition.x - 30f) < 0f)
                    {
                        Debug.Log("左端だよ");
                    }
                    else
                    {
                        this._materialListPosition.x += 30f;
                    }
                }
            }
        }

        private void Update()
        {
            string str;

            // The label is rewritten only while the shown value is below its total. Once equal,
            // the label is left as it is.
            if ((this._goldTotal > this._goldNum) == true)
            {
                this._goldAdd += Time.deltaTime * 4f;
                // The step grows each frame and is not reset on reaching the total. After
                // AddGold(100) at 60 fps, Add is about 1.07, so gold rises by 1 per frame. After
                // roughly 15 frames Add passes 2 and gold rises by 2 per frame.
                this._goldNum += (int)this._goldAdd;
                if (this._goldNum > this._goldTotal)
                {
                    this._goldNum = this._goldTotal;
                }
                str = string.Empty;
                str += this._goldNum.ToString();
                this._goldLabel.text = str;
            }
            if ((this._silverItemTotal > this._silverItemNum) == true)
            {
                this._silverItemAdd += Time.deltaTime * 4f;
                this._silverItemNum += (int)this._silverItemAdd;
                if (this._silverItemNum > this._silverItemTotal)
                {
                    this._silverItemNum = this._silverItemTotal;
                }
                str = string.Empty;
                for (int i = 1; i <= (3 - this._silverItemNum.ToString().Length); i++)
                {
                    str = str + "0";
                }
                str = str + this._silverItemNum.ToString();
                this._silverItemLabel.text = "x" + str;
            }
            if ((this._goldItemTotal > this._goldItemNum) == true)
            {
                this._goldItemAdd += Time.deltaTime * 4f;
                this._goldItemNum += (int)this._goldItemAdd;
                if (this._goldItemNum > this._goldItemTotal)
                {
                    this._goldItemNum = this._goldItemTotal;
                }
                str = string.Empty;
                for (int i = 1; i <= (3 - this._goldItemNum.ToString().Length); i++)
                {
                    str = str + "0";
                }
                str = str + this._goldItemNum.ToString();
                this._goldItemLabel.text = "x" + str;
            }
            if ((this._platinumItemTotal > this._platinumItemNum) == true)
            {
                this._platinumItemAdd += Time.deltaTime * 4f;
                this._platinumItemNum += (int)this._platinumItemAdd;
                if (this._platinumItemNum > this._platinumItemTotal)
                {
                    this._platinumItemNum = this._platinumItemTotal;
                }
                str = string.Empty;
                for (int i = 1; i <= (3 - this._platinumItemNum.ToString().Length); i++)
                {
                    str = str + "0";
                }
                str = str + this._platinumItemNum.ToString();
                this._platinumLabel.text = "x" + str;
            }
            // Eases toward the target by a fraction of the remaining gap each frame.
            float dist = this._materialListPosition.x - this._materialPanelList.transform.localPosition.x;
            if ((dist != 0f))
            {
                Vector3 localPosition = this._materialPanelList.transform.localPosition;
                // With a gap of -30 at 60 fps the first frame moves by 2. The next frames move by
                // less as the gap shrinks.
                localPosition.x += dist * Time.deltaTime * 4f;
                this._materialPanelList.transform.localPosition = localPosition;
                // Snaps to the target if a long frame would carry the list past it. The branch is
                // picked by the sign of the gap.
                if ((dist > 0f) && (localPosition.x > this._materialListPosition.x))
                {
                    this._materialPanelList.transform.localPosition = this._materialListPosition;
                }
                if ((dist < 0f) && (localPosition.x < this._materialListPosition.x))
                {
                    this._materialPanelList.transform.localPosition = this._materialListPosition;
                }
            }
        }
    }
}
