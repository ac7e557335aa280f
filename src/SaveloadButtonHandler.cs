/*
 * Fills one slot button from a save entry: index label, title, save date, play time, a 320x180
 * thumbnail, and a panel with stage, week, clear count and difficulty read from the save's flag
 * set. An empty entry resets the button to the no-data look and hides the panel, the date, the
 * time and the delete button. Each draw destroys the previous thumbnail sprite before making a new
 * one.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;

public class SaveloadButtonHandler : ComponentsBase {

    [SerializeField, SetComponent("TextIndex")]
    valueControl _TextIndex;
    [SerializeField, SetComponent("TextTitle")]
    valueControl _TextTitle;
    [SerializeField, SetComponent("TextDate")]
    valueControl _TextDate;
    [SerializeField, SetComponent("TextTime")]
    valueControl _TextTime;
    [SerializeField, SetComponent("NewImage")]
    Image _NewImage;
    [SerializeField, SetComponent("Image")]
    Image _SnapImage;
    [SerializeField, SetComponent("DeleteButton")]
    GameObject _DeleteButton;

    [SerializeField, SetComponent("panel/Stage")]
    valueControl _Stage;
    [SerializeField, SetComponent("panel/Turn")]
    valueControl _Turn;
    [SerializeField, SetComponent("panel/Turn/day{0}",2)]
    GameObject[] _Day;
    [SerializeField, SetComponent("panel/Turn/week{0}",6)]
    GameObject[] _week;
    [SerializeField, SetComponent("panel/Clear")]
    valueControl _Clear;
    [SerializeField, SetComponent("panel/Def")]
    valueControl _Def;

    [SerializeField, SetComponent("panel")]
    GameObject _panel;



    /// <summary>
    /// The save number last drawn, used for the index label.
    /// </summary>
    int m_number;

    // Use this for initialization
    void Awake () {
    }
	
    public void Hide()
    {
    }

    /// <summary>
    /// The quick-save slot 0 gets its own label and the others read "No. n". The title becomes grey
    /// no-data text, and the thumbnail turns black with no sprite.
    /// </summary>
    public void DataDrawInit(int n)
    {
        _TextIndex.text = (n == 0)? "Quick\nSave" : string.Format("No. {0}", n);
        _TextTitle.color = Color.gray;
        _TextTitle.text = "セーブデータがありません";
        _NewImage.enabled = false;
        _SnapImage.color = Color.black;
        _SnapImage.sprite = null;
    }
    public void DataDraw(int n,GameDatas.SaveLoadAttach saveData,bool isNew ,SaveLoadControl.ModeType mode)
    {
        bool dspActive = false;

        m_number = n;
        // The thumbnail made at the last draw goes, with its texture.
        if (_SnapImage.sprite != null)
        {
            BinaryLoad.DestroySprite(_SnapImage.sprite);
        }
        if (saveData == null)
        {
            DataDrawInit(m_number);
            switch (mode)
            {
                case SaveLoadControl.ModeType.Load:
                    break;
                case SaveLoadControl.ModeType.Save:
                    break;
            }
            _panel.SetActive(false);
            _TextDate.gameObject.SetActive(false);
            _TextTime.gameObject.SetActive(false);
        }
        else
        {
            UserSavedataAttach sd = saveData.datas;
            DataFlagSet dfs = sd.values;

            _TextIndex.text = (m_number == 0) ? "Quick\nSave" : string.Format("No. {0}", m_number);
            _TextDate.text =  string.Format("{0}",sd.saveTime);
            _TextDate.gameObject.SetActive(true);
            // playTime is in ticks, and hours include days, so 26 hours reads 26:00:00.
            System.TimeSpan ts = new System.TimeSpan(sd.playTime);
            _TextTime.text =  string.Format("{0}:{1:00}:{2:00}", ts.Days*24 +ts.Hours,ts.Minutes,ts.Seconds);
            _TextTime.gameObject.SetActive(true);
            _TextTitle.color = Color.white;
            _TextTitle.text = string.Format("{0}",sd.name);
            _NewImage.enabled = isNew;
            // A missing or empty image leaves a black thumbnail with no sprite.
            if (saveData.image != null && saveData.image.Length > 0)
            {
                Texture2D texture = new Texture2D(320,180);
                // LoadImage decodes the stored PNG or JPG bytes into the texture, and the sprite
                // covers the fixed 320x180 rect.
                texture.LoadImage(saveData.image);
                _SnapImage.sprite = Sprite.Create(texture, new Rect(0, 0, 320, 180), Vector2.zero);
                _SnapImage.color = Color.white;
            }
            else
            {
                _SnapImage.sprite = null;
                _SnapImage.color = Color.black;
            }
            // Stage shows one more than the missionClear count, so 2 missions cleared shows stage
            // 3.
            _Stage.value1 = dfs.GetValue<int>("missionClear",0) + 1;
            foreach (GameObject item in _week)
            {
                item.SetActive(false);
            }
            // Exactly one week object is shown, chosen by using the saved week value as an index.
            _week[dfs.GetValue<int>("week",0)].SetActive(true);
            _Clear.value1 = dfs.GetValue<int>("clear", 0);
            _Def.text = dfs.GetValue<string>("difficulty",string.Empty);
            // A positive difficulty2 adds stars: difficulty2 = 2 gives the difficulty text
            // followed by "★2".
            if (dfs.GetValue<int>("difficulty2",0) > 0)
            {
                _Def.text += string.Format("★{0}", dfs.GetValue<int>("difficulty2",0));
            }
            dspActive = true;
            _panel.SetActive(true);
        }
        if (_DeleteButton != null)
        {
            // The delete button shows only for a slot with data.
            _DeleteButton.SetActive(dspActive);
        }
    }
}
