/*
 * Drives the main adventure camera: SetClear resets its transform, movement and post effects,
 * SetCameraEfx maps a ViewEffectsData record onto the blur, grayscale, sepia, negative, bloom and
 * sun-shaft components, and SetEfx shows and configures the EffectSlide overlay child. It also
 * points a FollowCamera at a numbered target and wraps its transform with GetCamera. Each frame it
 * recomputes pars, the ratio between the visible world area and a 1280 by 720 reference.
 */
using System;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace CoreSystem.AdvSystem
{
    public class MainCameraHandler : ComponentsBase
    {
	    #region Variables Declarations
	    [SerializeField, SetComponent("this")]
	    private Blur _fxBlur;
	    [SerializeField, SetComponent("this")]
	    private Grayscale _fxGrayscale;
	    [SerializeField, SetComponent("this")] 
	    private SepiaTone _fxSepiaTone;
	    [SerializeField, SetComponent("this")]
	    private NegaImage _fxNega;
	    [SerializeField, SetComponent("this")]
	    private Bloom _fxBloom;
	    [SerializeField, SetComponent("this")] 
	    private SunShafts _fxSunShafts;
	    [SerializeField, SetComponent("this")]
	    private VignetteAndChromaticAberration _fxVignetteAndChromaticAberration;
	    [SerializeField, SetComponent("this")]
	    public FollowCamera followCamera;
	    [SerializeField, SetComponent("this")]
	    public MoveHandler moveControl;
	    [SerializeField, SetComponent("SlideEffect")]
	    public EffectSlide effectSlide;

	    public Camera targetCamera { get { return GetComponent<Camera>();}}
	    public float zz;
	    /// <summary>
	    /// The x and y are half of 1280 by 720, the centre of the reference area.
	    /// </summary>
	    public Vector3 camCenter { get { return new Vector3(640f, 360f, -1000f);} }
	    public Vector3 pars;
	    #endregion
	    #region Predefined Methods
	    // Use this for initialization
	    void Start () {
		    pars = GetScaleScreen(new Vector3(1280f, 720f, zz));
	    }
	    // Update is called once per frame
	    void Update () {
		    pars = GetScaleScreen(new Vector3(1280f, 720f, zz));
	    }
	    #endregion

	    #region Methods
	    /// <summary>
	    /// Measures the world span Camera.main sees at depth v.z by projecting the viewport
	    /// corners, then divides it by v.x and v.y; a span of 2560 by 1440 against 1280 by 720
	    /// returns (2, 2, 1).
	    /// </summary>
	    public Vector3 GetScaleScreen (Vector3 v)
	    {
		    var min = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, v.z));
		    var max = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, v.z));
		    return new Vector3 {x = (max.x - min.x) / v.x, y = (max.y - min.y) / v.y, z = 1};
	    }

	    public void SetClear()
	    {
		    moveControl.moveInit();
		    transform.localPosition = Vector3.zero;
		    transform.localScale = Vector3.one;
		    transform.localEulerAngles = Vector3.zero;
		    _fxBlur.enabled          = false;
		    _fxGrayscale.enabled     = false;
		    _fxSepiaTone.enabled     = false;
		    _fxNega.enabled          = false;
		    _fxBloom.enabled         = false;
		    _fxSunShafts.enabled     = false;
		    _fxVignetteAndChromaticAberration.enabled = false;
		    
		    effectSlide.gameObject.SetActive(false);
	    }

	    public void SetEfx(ViewEffectsData d)
	    {
		    // The overlay is active exactly when data is given; a null record only hides it.
		    effectSlide.gameObject.SetActive(d != null);
		    if (d != null)
		    {
			    effectSlide.speed = d.fixdis_speed;
			    effectSlide.pos = d.fixdis_trans.position.ToVector3();
			    effectSlide.rot = d.fixdis_trans.rotation.ToVector3();
			    var scale = d.fixdis_trans.scale.ToVector3();
			    // A zero scale in the data is treated as unset and replaced by one, so an all-zero
			    // scale does not shrink the overlay to nothing.
			    if(scale.Equals(Vector3.zero)){
				    scale = Vector3.one;
			    }
			    effectSlide.scale = scale;
			    effectSlide.imageColor = d.fixdis_color.ToColor();
		    }
		    else
		    {
		    }
	    }

	    public void SetCameraEfx(ViewEffectsData d)
	    {
		    if (d != null)
		    {
			    _fxBlur.enabled          = d.cam_efx.blur.enable;
			    _fxBlur.blurSpread       = d.cam_efx.blur.value0;
			    _fxGrayscale.enabled     = d.cam_efx.gray.enable;
			    // Values are shifted before use: gray value0 1 becomes rampOffset 0, and glow
			    // value0 1 becomes bloomIntensity 0.2.
			    _fxGrayscale.rampOffset  = d.cam_efx.gray.value0-1f;
			    _fxSepiaTone.enabled     = d.cam_efx.sepia.enable;
			    _fxNega.enabled          = d.cam_efx.nega.enable;
			    _fxBloom.enabled         = d.cam_efx.glow.enable;
			    _fxBloom.bloomIntensity  = d.cam_efx.glow.value0-0.8f;
			    _fxSunShafts.enabled     = d.cam_efx.sunshafts.enable;
			    _fxSunShafts.sunShaftIntensity = d.cam_efx.sunshafts.value0;
		    }
		    else
		    {
			    _fxBlur.enabled          = false;
			    _fxGrayscale.enabled     = false;
			    _fxSepiaTone.enabled     = false;
			    _fxNega.enabled          = false;
			    _fxBloom.enabled         = false;
			    _fxSunShafts.enabled     = false;
		    }
	    }

	    /// <summary>
	    /// 0 clears the follow target; other numbers pick an object name from FollowCamera's table.
	    /// </summary>
	    public void SetFollowCamera(int targ)
	    {
		    followCamera.setTarget(targ);
	    }

	    public ViewImageData GetCamera()
	    {
		    return new ViewImageData{ transform = new TransformSerializer(transform) };
	    }
	    #endregion
    }
}
