/*
 * Shows one phone notification at a time: SetNotification picks the sprite, text, colour and sound
 * for a type, then ShowNotification fades and scales it in and schedules HideNotification. The
 * turnedOn flag tells OnTweenFinished whether a finished tween was the show or the hide, so the
 * canvas is switched off only after hiding.
 */
using UnityEngine;
using UnityEngine.UI;

public class WidgetNotification : MonoBehaviour {
	
	public Image _image;
	public Text _label;
	public Text _labelSecondary;
	
	[Header("Notifications Sprites")]
	public Sprite NewMessageSprite;
	public Sprite MessageSentSprite;
	public Sprite FriendLostSprite;
	public Sprite CheckpointSprite;
	public Sprite LapTimeSprite;
	public Sprite LapsRemainingSprite;
	
	private Canvas _canvas;
	private uTools.uTweenAlpha _tweenAlpha;
	private uTools.uTweenScale _tweenScale;
	
	private float notificationTime;
	private bool turnedOn = false;
	
	
	private void Awake () 
	{
		_canvas = gameObject.GetComponent<Canvas>();
		_tweenAlpha = gameObject.GetComponent<uTools.uTweenAlpha>();
		_tweenScale = gameObject.GetComponent<uTools.uTweenScale>();
		_canvas.enabled = false;
	}
	

	public void SetNotification(PhoneNotificationType type, string specialText = "")
	{
		// Grey is the default; MessageSent and Checkpoint use green, and FriendLost dark red. A
		// type with no case keeps the previous sprite and main label but still gets the grey
		// colour.
		Color32 colDefault = new Color32(120,120,120,255);
		_labelSecondary.text = string.Empty;
		
		switch (type) {
			
			
		case PhoneNotificationType.NewMessage: 
			_image.sprite = NewMessageSprite;
			// Only the three message types play a sound, at the parent transform and following it.
			MasterAudio.PlaySound3DFollowTransformAndForget("Message_Receive", transform.parent);
			_label.text = I2.Loc.ScriptLocalization.Get ("Notification_NewMessage");
			break;
			
		case PhoneNotificationType.MessageSent: 
			_image.sprite = MessageSentSprite;
			MasterAudio.PlaySound3DFollowTransformAndForget("Message_Send", transform.parent);
			_label.text = I2.Loc.ScriptLocalization.Get ("Notification_MessageSent");
			colDefault = new Color32(32,120,0,255);
			break;
			
		case PhoneNotificationType.FriendLost: 
			_image.sprite = FriendLostSprite;
			MasterAudio.PlaySound3DFollowTransformAndForget("Message_Fail", transform.parent);
			_label.text = I2.Loc.ScriptLocalization.Get ("Notification_FriendLost");
			colDefault = new Color32(112,0,0,255);
			break;
			
		case PhoneNotificationType.Checkpoint: 
			_image.sprite = CheckpointSprite;
			_label.text = I2.Loc.ScriptLocalization.Get ("Notification_Checkpoint");
			colDefault = new Color32(32,120,0,255);
			break;
			
		case PhoneNotificationType.LapTime: 
			_image.sprite = LapTimeSprite;
			// Lap types show the caller's specialText as the main label with the localized caption
			// underneath; other types leave the cleared secondary label empty.
			_label.text = specialText;
			_labelSecondary.text = I2.Loc.ScriptLocalization.Get ("Notification_LapTime");
			break;
			
		case PhoneNotificationType.LapsRemaining: 
			_image.sprite = LapsRemainingSprite;
			_label.text = specialText;
			_labelSecondary.text = I2.Loc.ScriptLocalization.Get ("Notification_LapsRemaining");
			break;
			
		}
		
		_image.color = colDefault;
		_label.color = colDefault;
		
		
	}
	
	public void ShowNotification(float duration)
	{
		_canvas.enabled = true;
		turnedOn = true;
		
		//tween on
		_tweenAlpha.enabled = true;
		_tweenScale.enabled = true;
		// Showing takes 0.4 seconds and hiding 0.2; durations are set each time because both
		// directions share the same tweens.
		_tweenScale.duration = 0.4f;
		_tweenAlpha.duration = 0.4f;
		_tweenAlpha.Play(uTools.PlayDirection.Forward);
		_tweenScale.Play(uTools.PlayDirection.Forward);
		
		//tween off, in place of a hide still pending from an earlier notification
		CancelInvoke("HideNotification");
		// Example: a new 3-second notification arriving 1 second into an earlier one stays up 3
		// seconds from now, not 2.
		Invoke("HideNotification", duration);
		
		
	}
	
	public void HideNotification()
	{
		turnedOn = false;
		
		
		//tween off
		_tweenAlpha.enabled = true;
		_tweenScale.enabled = true;
		_tweenScale.duration = 0.2f;
		_tweenAlpha.duration = 0.2f;
		// Cancelled here too so a direct call is not followed by a second scheduled hide.
		CancelInvoke("HideNotification");
		
		_tweenAlpha.Play(uTools.PlayDirection.Reverse);
		_tweenScale.Play(uTools.PlayDirection.Reverse);
	}
	
	public void OnTweenFinished()
	{
		if (!turnedOn) 
		{
			_canvas.enabled = false;
		}
	}
	
}
