/*
 * BackStageHandler holds the stage's point, two spot and one directional light, a 3D background,
 * and the background sprite slots, each as a MoveHandler bound by path. Its Set methods copy
 * ViewLightData and ViewImageData values onto these objects, and its Get methods read the current
 * transforms and light settings back into the same data types, field for field with the Set
 * methods. SetBGSprite treats its list as the whole set of sprites to show: any slot the list does
 * not turn on is cleared.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CoreSystem.AdvSystem
{

    /// <summary>
    /// Picks which spotlight SetSpotlight changes.
    /// </summary>
    public enum SpotSide
    {
        Left, Right
    }

    public class BackStageHandler : ComponentsBase
    {

        [SerializeField]
        [SetComponent("Point light")]
        private MoveHandler m_Pointlight;

        public MoveHandler Pointlight
        {
            get
            {
                return m_Pointlight;
            }
        }


        [SerializeField]
        [SetComponent("SpotlightL")]
        private MoveHandler m_SpotlightL;

        public MoveHandler SpotlightL
        {
            get
            {
                return m_SpotlightL;
            }
        }

        [SerializeField]
        [SetComponent("SpotlightR")]
        private MoveHandler m_SpotlightR;

        public MoveHandler SpotlightR
        {
            get
            {
                return m_SpotlightR;
            }
        }

        [SerializeField]
        [SetComponent("Directional light")]
        private MoveHandler m_DirectLight;

        public MoveHandler DirectLight
        {
            get
            {
                return m_DirectLight;
            }
        }

        [SerializeField]
        [SetComponent("bg3d")]
        private MoveHandler m_bg3d;

        public MoveHandler bg3d
        {
            get
            {
                return m_bg3d;
            }
        }

        [SerializeField]
        private Sprite m_clearImage;


        [SerializeField]
        [SetComponent("bg_Sprite{0}", 8)]
        private MoveHandler[] m_bgSprites = new MoveHandler[8];

        public MoveHandler[] bgSprites
        {
            get
            {
                return m_bgSprites;
            }
        }

        private void Start()
        {
        }

        private void Update()
        {
        }

        public void SetClear()
        {
            // Loops over exactly eight slots and calls moveInit before setClearSprite's null
            // check, so all eight array entries must be assigned.
            for (int i = 0; i < 8; i++)
            {
                m_bgSprites[i].moveInit();

                setClearSprite(m_bgSprites[i]);
            }
        }

        public void setClearSprite(MoveHandler sp)
        {
            // A null handler is ignored; otherwise its image is cleared and its local transform
            // reset to zero position, unit scale and no rotation.
            if (sp != null)
            {

                sp.imageClear();

                sp.transform.localPosition = Vector3.zero;
                sp.transform.localScale = Vector3.one;
                sp.transform.localEulerAngles = Vector3.zero;

            }
        }

        public void SetPointlight(ViewLightData.ValueData LightData)
        {
            // The point light gets no rotation; only state, local position, intensity, color and
            // range are set.
            if (Pointlight != null)
            {
                Pointlight.lights.enabled = LightData.enable;
                Pointlight.transform.localPosition = LightData.position.ToVector3();
                Pointlight.lights.intensity = LightData.intensity;
                Pointlight.lights.color = LightData.color.ToColor();
                Pointlight.lights.range = LightData.range;
            }
        }

        public void SetSpotlight(SpotSide side, ViewLightData.ValueData LightData)
        {
            MoveHandler Spotlight = null;
            // Any side other than Left or Right leaves Spotlight null, and nothing is changed.
            switch (side)
            {
                case SpotSide.Left:
                    Spotlight = SpotlightL;
                    break;
                case SpotSide.Right:
                    Spotlight = SpotlightR;
                    break;
            }
            if (Spotlight != null)
            {
                Spotlight.lights.enabled = LightData.enable;
                Spotlight.transform.localPosition = LightData.position.ToVector3();
                // Rotation is set in world euler angles while position is local; GetLights reads
                // the same world angles back, so the pair stays matched.
                Spotlight.transform.eulerAngles = LightData.rotation.ToVector3();
                Spotlight.lights.intensity = LightData.intensity;
                Spotlight.lights.color = LightData.color.ToColor();
                Spotlight.lights.range = LightData.range;
                Spotlight.lights.spotAngle = LightData.angle;
            }
        }

        public void SetDirectLight(ViewLightData.ValueData LightData)
        {
            // Only state, intensity and color are set; the directional light's transform is left
            // as it is.
            if (DirectLight != null)
            {
                DirectLight.lights.enabled = LightData.enable;
                DirectLight.lights.intensity = LightData.intensity;
                DirectLight.lights.color = LightData.color.ToColor();

            }
        }

        public void SetBGSprite(List<ViewImageData> listobj, bool sk, bool ed)
        {
            // One flag per slot marks the slots this call turns on; unmarked slots are cleared at
            // the end.
            List<bool> b = new List<bool>();
            for (int j = 0; j < m_bgSprites.Length; j++)
            {
                b.Add(false);
            }

            for (int i = 0; i < listobj.Count; i++)
            {
                var obj = listobj[i];
                if (obj != null)
                {
                    // The id indexes the slot array directly, so it must lie between 0 and the
                    // slot count minus one.
                    int id = obj.id;
                    if (m_bgSprites[id] != null)
                    {
                        m_bgSprites[id].spriteRenderer.enabled = obj.enable;
                        if (m_bgSprites[id].spriteRenderer.enabled)
                        {
                            m_bgSprites[id].updateSpriteData(obj, obj.pivot.x, obj.pivot.y, ed);
                            // sk decides whether the entry's transform is applied too; without it
                            // the slot keeps its current transform.
                            if (sk)
                            {
                                m_bgSprites[id].setData2Transform(obj);
                            }
                            // A later entry with the same id overrides the renderer state, but a
                            // slot once marked is not cleared, even if that later entry turns it
                            // off.
                            b[id] = true;
                        }
                    }
                }
            }


            // Example: with ids 0 and 3 enabled, slots 1, 2 and 4 to 7 are cleared. This clears
            // only the image; unlike setClearSprite, transforms are left as they are.
            for (int i = 0; i < b.Count; i++)
            {
                if (!b[i])
                {
                    m_bgSprites[i].imageClear();
                }
            }
        }

        public ViewImageData GetBg3D()
        {
            // Only the transform of the returned data is filled; its other fields stay as a new
            // ViewImageData has them.
            ViewImageData bg3d = new ViewImageData();
            bg3d.transform = new TransformSerializer(this.bg3d.transform);
            return bg3d;
        }

        public void GetBGSprite(List<ViewImageData> obj)
        {
            // Fills the given list in place by position: entry i gets slot i's transform, so the
            // list must be no longer than the slot array.
            for (int i = 0; i < obj.Count; i++)
            {
                obj[i].transform = new TransformSerializer(m_bgSprites[i].transform);
            }
        }

        public ViewLightData GetLights()
        {
            // Any light that is missing leaves its part as a new ViewLightData has it; the fields
            // read match what the Set methods write.
            ViewLightData lights = new ViewLightData();
            if (Pointlight != null)
            {
                lights.point.enable = Pointlight.lights.enabled;
                lights.point.position = new Vector3Serializer(Pointlight.transform.localPosition);
                lights.point.intensity = Pointlight.lights.intensity;
                lights.point.range = Pointlight.lights.range;
                lights.point.color = new ColorSerializer(Pointlight.lights.color);

            }
            if (SpotlightL != null)
            {
                lights.spotL.enable = SpotlightL.lights.enabled;
                lights.spotL.position = new Vector3Serializer(SpotlightL.transform.localPosition);
                lights.spotL.rotation = new Vector3Serializer(SpotlightL.transform.eulerAngles);
                lights.spotL.intensity = SpotlightL.lights.intensity;
                lights.spotL.range = SpotlightL.lights.range;
                lights.spotL.angle = SpotlightL.lights.spotAngle;
                lights.spotL.color = new ColorSerializer(SpotlightL.lights.color);
            }
            if (SpotlightR != null)
            {
                lights.spotR.enable = SpotlightR.lights.enabled;
                lights.spotR.position = new Vector3Serializer(SpotlightR.transform.localPosition);
                lights.spotR.rotation = new Vector3Serializer(SpotlightR.transform.eulerAngles);
                lights.spotR.intensity = SpotlightR.lights.intensity;
                lights.spotR.range = SpotlightR.lights.range;
                lights.spotR.angle = SpotlightR.lights.spotAngle;
                lights.spotR.color = new ColorSerializer(SpotlightR.lights.color);
            }
            if (DirectLight != null)
            {
                lights.direct.enable = DirectLight.lights.enabled;
                lights.direct.intensity = DirectLight.lights.intensity;
                lights.direct.color = new ColorSerializer(DirectLight.lights.color);
            }
            return lights;
        }


    }
}
