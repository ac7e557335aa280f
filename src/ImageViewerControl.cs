/*
 * Shows a modal viewer that steps through a list of image names. Set stores the list and sets
 * count back to 0 before the modal opens. On open, ShowMotion loads "advEvents/<name>.png" into
 * the front image, fades it in over a black background, and then copies the sprite to the
 * background. Each click moves count on and cross-fades the next image over the current one, and
 * the click after the last image closes the modal. A right click closes it at once, and input is
 * locked during every fade.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CoreSystem;

public class ImageViewerControl : ControlBase
{
    [SerializeField, SetComponent("Panel")]
    private GameObject _Panel;
    [SerializeField, SetComponent("Panel/Image")]
    private Image _Image;
    [SerializeField, SetComponent("Panel/viewImage")]
    private Image _viewImage;

    public int count;
    public string[] Images;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Set(string[] images)
    {
        Images = images;
        count = 0;
    }
    private void LoadImage(int index)
    {
        // Images are read from advEvents, not from the extra bundle used for thumbnails.
        string imageName = string.Format("advEvents/{0}.png", Images[index]);
        _viewImage.sprite = AssetLoad.Load<Sprite>(imageName);
    }
    public void OnPointerClick(coreButtonEventData e)
    {
        OnlockInput();
        count++;
        // With 3 images, the first two clicks show images 1 and 2 and the third click closes the
        // viewer.
        if (count < Images.Length)
        {
            StartCoroutine(ShowImageMotion());
        }
        else
        {
            CoreModalControl.Instance.restorModal(this.gameObject);
        }
    }

    public override IEnumerator OnOpen()
    {
        OnlockInput();
        yield return StartCoroutine(ShowMotion());
    }
    public override IEnumerator OnClose()
    {
        OnlockInput();
        yield return StartCoroutine(CloseMotion());
    }
    public override void OnKeyUpdate()
    {
    }
    public override void OnRightClick()
    {
        CoreModalControl.Instance.restorModal(gameObject);
    }

    IEnumerator ShowMotion()
    {
        IsShow = true;
        _Panel.SetActive(true);
        // The front image starts transparent over black; after its fade the background takes the
        // same sprite, so the next cross-fade starts from the image on screen.
        _viewImage.color = new Color(1, 1, 1, 0);
        _Image.color = Color.black;
        LoadImage(count);
        _viewImage.DOFade(1, 0.3f).SetEase(Ease.Linear);
        // Realtime waits are not affected by Time.timeScale.
        yield return new WaitForSecondsRealtime(0.3f);
        _Image.color = Color.white;
        _Image.sprite = _viewImage.sprite;
        OnUnlockInputFirst();
    }
    IEnumerator CloseMotion()
    {
        IsShow = false;
        // The background clears at once while the front image fades out; the panel is turned off
        // only after the fade.
        _Image.color = Color.clear;
        _viewImage.DOFade(0, 0.2f).SetEase(Ease.Linear);
        yield return new WaitForSecondsRealtime(0.2f);
        _Panel.SetActive(false);
    }
    IEnumerator ShowImageMotion()
    {
        // Only the front image is reset, so the previous image stays behind it during the fade.
        _viewImage.color = new Color(1, 1, 1, 0);
        LoadImage(count);
        _viewImage.DOFade(1, 0.3f).SetEase(Ease.Linear);
        yield return new WaitForSecondsRealtime(0.3f);
        _Image.color = Color.white;
        _Image.sprite = _viewImage.sprite;
        OnUnlockInput();
    }
}
