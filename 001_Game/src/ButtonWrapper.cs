/*
 * Extends the UGUI Button so that clicks, presses and releases fire events only for the left mouse
 * button, and adds onPointerDown and onPointerUp events beside onClick. Each of these events fires
 * only while the button is active and interactable. A keyboard or gamepad submit fires onClick and
 * shows the pressed state, and a coroutine restores the current state once the colour fade time
 * has passed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

// refrence from unity4.6.3 pacthed for pc.
public class ButtonWrapper : Button
{
	private ButtonClickedEvent m_OnPointerDown = new ButtonClickedEvent();
	private ButtonClickedEvent m_OnPointerUp = new ButtonClickedEvent();
	protected ButtonWrapper()
		:base()
	{}

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left)
			return;

        Press();
    }
	
	private void Press()
    {
        if (!IsActive() || !IsInteractable())
            return;

        onClick.Invoke();
    }
	
	public ButtonClickedEvent onPointerDown
    {
        get { return m_OnPointerDown; }
        set { m_OnPointerDown = value; }
    }
	
	public ButtonClickedEvent onPointerUp
    {
        get { return m_OnPointerUp; }
        set { m_OnPointerUp = value; }
    }
	
	private void PressDown()
    {
        if (!IsActive() || !IsInteractable())
            return;

        m_OnPointerDown.Invoke();
    }
	
	private void PressUp()
    {
        if (!IsActive() || !IsInteractable())
            return;

        m_OnPointerUp.Invoke();
    }
	
	public override void OnPointerDown(PointerEventData eventData)
    {
        // The base call runs first so the visual press state updates for any mouse button; only
        // the left button goes on to fire onPointerDown.
        base.OnPointerDown(eventData);
        if (eventData.button != PointerEventData.InputButton.Left)
			return;

        PressDown();
    }
	
	public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        if (eventData.button != PointerEventData.InputButton.Left)
			return;

        PressUp();
    }
	
	public override void OnSubmit(BaseEventData eventData)
    {
        Press();

        // if we get set disabled during the press
        // don't run the coroutine.
        if (!IsActive() || !IsInteractable())
            return;

        // The pressed look is applied at once (false means no fade); OnFinishSubmit later returns
        // to whatever state the button is in by then.
        DoStateTransition(SelectionState.Pressed, false);
        StartCoroutine(OnFinishSubmit());
    }

    private System.Collections.IEnumerator OnFinishSubmit()
    {
        var fadeTime = colors.fadeDuration;
        var elapsedTime = 0.0f;

        while (elapsedTime < fadeTime)
        {
            // Unscaled time keeps the restore working while Time.timeScale is zero, as in a paused
            // game.
            elapsedTime += Time.unscaledDeltaTime;
            yield return null;
        }

        DoStateTransition(currentSelectionState, false);
    }
}
