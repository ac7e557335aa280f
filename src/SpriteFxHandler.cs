using UnityEngine;

/// <summary>
/// Applies gray, sepia, negative and blur values to this sprite's material through a property
/// block, so the shared material is left untouched.
/// </summary>
public class SpriteFxHandler : ComponentsBase
{
    [SerializeField]
    bool _grayEnabled;
    [SerializeField]
    bool _sepiaEnabled;
    [SerializeField]
    bool _negaEnabled;
    [SerializeField]
    float _blurEnabled;

    // Use this for initialization
    void Awake()
    {
        // Effects are applied on Awake and again whenever SetControlComponents is called.
        SetEffects(spriteRenderer);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public override void SetControlComponents()
    {
        SetEffects(spriteRenderer);
    }

    public void SetEffects(SpriteRenderer sp)
    {
        if (sp != null)
        {
            MaterialPropertyBlock block = new MaterialPropertyBlock();
            // Reading the existing block first keeps any other properties already set on the
            // renderer.
            sp.GetPropertyBlock(block);
            // The shader receives the flags as floats, 1 for on and 0 for off.
            block.SetFloat("_GrayEnabled", (_grayEnabled?1:0));
            block.SetFloat("_SepiaEnabled", (_sepiaEnabled ? 1 : 0));
            block.SetFloat("_NegaEnabled", (_negaEnabled ? 1 : 0));
            // The blur amount is passed unchanged as the texel size.
            block.SetFloat("_TexelSize", _blurEnabled);
            
            sp.SetPropertyBlock(block);
        }
    }
}
