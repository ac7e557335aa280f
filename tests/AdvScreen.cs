using System.Reflection;
using CoreSystem;
using CoreSystem.AdvSystem;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The ADV screen (an engine scene, not shipped) as the editor wired it: AdvMain with the stage handlers, the player,
/// the UI, the choice list and the log, then the modal system, which opens the screen; the screen plays the scenario the flow set.</summary>
static class AdvScreen
{
    static T Need<T>(GameObject go) where T : Component
    {
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    public static AdventureUiControl Open()
    {
        AdventureDataControl main = Scene.Make<AdventureDataControl>("AdvMain", null, false);
        // What the scripts take by GetComponent or plain inspector fields rather than by a wired path.
        foreach (MoveHandler m in main.GetComponentsInChildren<MoveHandler>(true)) { Need<SpriteRenderer>(m.gameObject); }
        Need<SpriteRenderer>(GameObject.Find("FaceSprite"));
        foreach (MoveHandler m in new[] { main.BackStage.Pointlight, main.BackStage.SpotlightL, main.BackStage.SpotlightR, main.BackStage.DirectLight }) { Need<Light>(m.gameObject); }
        Need<Camera>(main.MainCamera.gameObject);
        Transform stage = main.transform.Find("Stage");
        Scene.Set(stage.Find("FrontRawImage").GetComponent<MaterialHandler>(), "_image", Need<RawImage>(stage.Find("FrontRawImage").gameObject));
        Scene.Set(stage.Find("FadeRawImage").GetComponent<MaterialHandler>(), "_image", Need<Image>(stage.Find("FadeRawImage").gameObject));
        Transform name = main.UiBase.CanvasWindow.transform.Find("windowImage/NameSize");
        Need<Text>(name.Find("NameImage/Name").gameObject);
        Scene.Set(main.UiBase.CanvasWindow.CanvasName, "target", Need<RectTransform>(name.gameObject));
        foreach (coreButtonExpander b in main.UiBase.CanvasSelect.GetComponentsInChildren<coreButtonExpander>(true))
        {
            b.LabelTarget = Scene.Make<Text>("Text", b.transform);
        }
        CanvasLogControl log = main.UiBase.AdvCanvasLogHandler;
        Need<RectTransform>(log.transform.Find("logObject").gameObject);
        GameObject[] panels = new GameObject[10];
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i] = Scene.Make<LogPanelHandler>("Log" + i, log.transform.Find("logObject/logPanel/Panel")).gameObject;
            Need<RectTransform>(panels[i]).sizeDelta = new Vector2(1280, 80);
        }
        Scene.Set(log, "m_logPanels", panels);
        foreach (ControlBase c in main.GetComponentsInChildren<ControlBase>(true)) { Need<GraphicRaycaster>(c.gameObject); }
        main.gameObject.SetActive(true);
        Scene.Modals();
        return main.UiBase;
    }
}
