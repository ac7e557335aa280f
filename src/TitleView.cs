using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using DG.Tweening;

/// <summary>
/// The title's motions. TitleControl and HandoverControl start them and wait on the returned
/// Coroutine; each calls onEnd, when given, as it ends.
/// </summary>
public class TitleView : ViewBase
{
	/// <summary>
	/// The title menu; it moves off to the left while the settings panel is open.
	/// </summary>
	[SerializeField, SetComponent("Menu")]
	RectTransform _Menu;

	/// <summary>
	/// Hidden, with the menu in place, until OnOpenMotion.
	/// </summary>
	public override void SetInitialize(object obj)
	{
		canvasGroup.alpha = 0f;
		_Menu.anchoredPosition = Vector2.zero;
	}

	//-----------------------------------------------------------
	//! The title draws no data.
	public override void DrawUpdate()
	{
	}

	public Coroutine OnOpenMotion(UnityAction onEnd)
	{
		_Menu.anchoredPosition = Vector2.zero;
		canvasGroup.DOFade(1f, 0.5f).SetEase(Ease.Linear);
		return StartCoroutine(Wait(0.5f, onEnd));
	}

	/// <summary>
	/// Moves the menu out in the 0.5 s the settings panel waits before it appears.
	/// </summary>
	public Coroutine OnStartSettingMotion(UnityAction onEnd)
	{
		_Menu.DOAnchorPos(new Vector2(-1280f, 0f), 0.5f).SetEase(Ease.InCubic);
		return StartCoroutine(Wait(0.5f, onEnd));
	}

	public Coroutine OnStartSettingBackMotion(UnityAction onEnd)
	{
		_Menu.DOAnchorPos(Vector2.zero, 0.5f).SetEase(Ease.OutCubic);
		return StartCoroutine(Wait(0.5f, onEnd));
	}

	public Coroutine OnStartMotion(UnityAction onEnd)
	{
		canvasGroup.DOFade(0f, 1f).SetEase(Ease.Linear);
		return StartCoroutine(Wait(1f, onEnd));
	}

	/// <summary>
	/// As OnStartMotion, with the menu still in place: it moves out as the title fades.
	/// </summary>
	public Coroutine OnDirectStartMotion(UnityAction onEnd)
	{
		_Menu.DOAnchorPos(new Vector2(-1280f, 0f), 0.5f).SetEase(Ease.InCubic);
		return OnStartMotion(onEnd);
	}

	public Coroutine OnCloseMotion(UnityAction onEnd)
	{
		canvasGroup.DOFade(0f, 0.5f).SetEase(Ease.Linear);
		return StartCoroutine(Wait(0.5f, onEnd));
	}

	/// <summary>
	/// The handover screen fades in from hidden; the settings panel opens over it.
	/// </summary>
	public IEnumerator ShowHandoverMotion()
	{
		canvasGroup.alpha = 0f;
		_Menu.anchoredPosition = Vector2.zero;
		canvasGroup.DOFade(1f, 0.5f).SetEase(Ease.Linear);
		yield return new WaitForSecondsRealtime(0.5f);
	}

	IEnumerator Wait(float time, UnityAction onEnd)
	{
		yield return new WaitForSecondsRealtime(time);
		if (onEnd != null)
			onEnd();
	}
}
