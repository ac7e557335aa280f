using UnityEngine;
using UnityEngine.UI;
using CoreSystem;

/// <summary>
/// One gallery cell: a thumbnail, plus a counter of how many of the entry's images have been seen.
/// </summary>
public class ExtraCgButtonHandler : ComponentsBase, ICoreSimpleListExpander
{
    [SerializeField, SetComponent("this")]
    private coreButtonExpander _buttons;
    [SerializeField, SetComponent("Image")]
    private Image _image;
    [SerializeField, SetComponent("Count")]
    private valueControl _value;


    // Use this for initialization
    void Start()
    {
    }


    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// An empty s clears the thumbnail, so a locked entry shows no art but can still show its frame
    /// when b is true.
    /// </summary>
    public void SetData(string s, int n, int m, bool b)
    {
        if (!string.IsNullOrEmpty(s))
        {
            var filename = string.Format("extra/thum_{0}.png", s);
            _image.overrideSprite = AssetLoad.Load<Sprite>(filename);
        }
        else
        {
            _image.overrideSprite = null;
        }
        _image.enabled = b;
        _value.Set(n, m);
        // The counter text is hidden when nothing has been seen, and also for the -1 used by empty
        // slots.
        _value.TextTarget.enabled = n > 0;
    }
    #region ICoreSimpleListExpander 実装

    /// <summary>
    /// Same drawing as SetData, but fed by the list expander; a null entry leaves the cell as it
    /// was.
    /// </summary>
    public void OnDrawData(object dat, bool en, int no)
    {
        if (dat != null)
        {
            var buts = (ExtraButtonDatas)dat;
            if (!string.IsNullOrEmpty(buts.file))
            {
                var filename = string.Format("extra/thum_{0}.png", buts.file);
                _image.overrideSprite = AssetLoad.Load<Sprite>(filename);
            }
            else
            {
                _image.overrideSprite = null;
            }
            _image.enabled = buts.view;
            _value.Set(buts.now, buts.max);
            _value.TextTarget.enabled = buts.now > 0;
        }
    }
    #endregion
    /// <summary>
    /// Row model shared by the CG and scene lists; view false marks a padding slot past the end of
    /// the data.
    /// </summary>
    public class ExtraButtonDatas
    {
        public string file;
        public string ident;
        public int now;
        public int max;
        public string name;
        public bool view;

        public ExtraButtonDatas()
        {
            ident = string.Empty;
            file = string.Empty;
            now = 0;
            max = 0;
            name = string.Empty;
            view = false;
        }
    }
}
