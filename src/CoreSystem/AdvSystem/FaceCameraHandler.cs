/*
 * Switches four image effects on this camera object (blur, grayscale, sepia, negative), either all
 * off through SetClear or from a ViewCameraEffectsData record through SetCameraEfx.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace CoreSystem.AdvSystem
{
    public class FaceCameraHandler : ComponentsBase
    {
	    #region Variables Declarations
	    [SerializeField, SetComponent("this")]
	    private Blur _fxBlur;
	    [SerializeField, SetComponent("this")]
	    private Grayscale _fxGrayscale;
	    [SerializeField, SetComponent("this")] 
	    private SepiaTone _fxSepiaTone;
	    [SerializeField, SetComponent("this")]
	    private NegaImage _fxNegaImage;
	    #endregion
	    #region Predefined Methods
	    // Use this for initialization
	    void Start () {

	    }

	    // Update is called once per frame
	    void Update () {

	    }
	    #endregion

	    #region Methods
	    public void SetClear()
	    {
		    _fxBlur.enabled          = false;
		    _fxGrayscale.enabled     = false;
		    _fxSepiaTone.enabled     = false;
		    _fxNegaImage.enabled     = false;
	    }

	    /// <summary>
	    /// A null record turns all four off, as SetClear does; otherwise each enable flag is
	    /// copied, blur spread takes value0 as is, and grayscale rampOffset takes value0 minus 1,
	    /// so 1 gives 0 and 0.5 gives -0.5.
	    /// </summary>
	    public void SetCameraEfx(ViewCameraEffectsData d)
	    {
		    if (d != null)
		    {
			    _fxBlur.enabled          = d.blur.enable;
			    _fxBlur.blurSpread       = d.blur.value0;
			    _fxGrayscale.enabled     = d.gray.enable;
			    _fxGrayscale.rampOffset  = d.gray.value0-1f;
			    _fxSepiaTone.enabled     = d.sepia.enable;
			    _fxNegaImage.enabled     = d.nega.enable;
			    
		    }
		    else
		    {
			    _fxBlur.enabled          = false;
			    _fxGrayscale.enabled     = false;
			    _fxSepiaTone.enabled     = false;
			    _fxNegaImage.enabled     = false;
		    }
	    }

	    #endregion
	    #region Event Handlers

	    #endregion
    }
}
