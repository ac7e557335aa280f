/*
 * Gives one UI graphic its own copy of its material in Awake, so changes through the material
 * field reach only this graphic, and destroys the copy with the component.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaterialHandler : MonoBehaviour {

    [SerializeField] private MaskableGraphic _image;

    public Material material;
	
	/// <summary>
	/// Each cast throws if the graphic is of the other type.
	/// </summary>
	public RawImage rawimage { get { return (RawImage)_image; }}
	public Image image { get { return (Image)_image; }}
    
    public  bool    targetEnabled
    {
        get { return _image.enabled; }
        set { _image.enabled = value; }
    }
    
	void Awake ()
    {
        material = Instantiate<Material>(_image.material);
        _image.material = material;
	}
	
	void Start ()
	{

    }

	void OnDestroy ()
	{
        // The copy made in Awake goes with its image.
        Destroy(material);
	}
}
