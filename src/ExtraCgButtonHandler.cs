using UnityEngine;
using UnityEngine.UI;
using CoreSystem;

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
    /// An empty file clears the thumbnail, so a locked entry shows no art but can still show its
    /// frame when view is true.
    /// </summary>
    public void SetData(string file, int now, int max, bool view)
    {
        if (!string.IsNullOrEmpty(file))
        {
            var filename = string.Format("extra/thum_{0}.png", file);
            _image.overrideSprite = AssetLoad.Load<Sprite>(filename);
        }
        else
        {
            _image.overrideSprite = null;
        }
        _image.enabled = view;
        _value.Set(now, max);
        _value.TextTarget.enabled = now > 0;
    }
    #region ICoreSimpleListExpander 実装

    /// <summary>
    /// A null row leaves whatever the cell showed before.
    /// </summary>
    public void OnDrawData(object dat, bool en, int no)
    {
        if (dat != null)
        {
            var row = (ExtraButtonDatas)dat;
            if (!string.IsNullOrEmpty(row.file))
            {
                var filename = string.Format("extra/thum_{0}.png", row.file);
                _image.overrideSprite = AssetLoad.Load<Sprite>(filename);
            }
            else
            {
                _image.overrideSprite = null;
            }
            _image.enabled = row.view;
            _value.Set(row.now, row.max);
            // Rows with now = -1 or 0, such as empty slots and scene entries, show no counter
            // text.
            _value.TextTarget.enabled = row.now > 0;
        }
    }
    #endregion
    /// <summary>
    /// The defaults of empty strings, zero counts and view = false describe a blank, hidden cell.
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
