/*
 * Slide-out notification banner. The Notify overloads build an EDUINotifyMessage and queue it on
 * the WombatEnqueue "main" queue. When the queue runs a message, NotifyNow lays out the text,
 * swaps the icon and plays a success or failure sound. Update closes the banner once it has been
 * open longer than autoCloseTime and no other message is waiting, and a click inside its bounds
 * runs the message's callback and closes it. Setup subscribes to manager clicks and Cleanup
 * removes that subscription.
 */
using UnityEngine;

public delegate void EDUINotifyCallback(EDUINotifyMessage e);

/// <summary>
/// Payload for one notice; its callback runs when the banner is clicked.
/// </summary>
public class EDUINotifyMessage {
	public EDUINotifyCallback callback;
	public string main;
	public string sub;
	public GameObject icon;
}
public class EDUINotify : WombatSlideOut {



	public AudioClip audioClip;
	public AudioClip audioClipFailure;
	private GameObject icon;
	public Vector3 iconPosition;

	private WombatLabel labelMain;
	private WombatLabel labelSub;
	private WombatLabel labelMainBig;

	private WombatEnqueue queue;
	public GameObject iconSuccess;
	public GameObject iconFailure;

	EDUINotifyMessage currentMessage;

	public float autoCloseTime = 3f;



	// Use this for initialization
	void Awake () {
		Setup();
	}

	void Start () {
		Init();
	}
	
	// Update is called once per frame
	void Update () {
		ProcessMotion();

		if (TimeOpen() > autoCloseTime) {
			if (queue.ItemsWaiting("main") == 0) {
				Close();
			}
		}
	}

	public override void Close() {
		base.Close();
		currentMessage = null;
	}

	public void Setup() {
		base.Setup();

		labelMain = FindChild<WombatLabel>("label-main");
		labelSub = FindChild<WombatLabel>("label-sub");
		labelMainBig = FindChild<WombatLabel>("label-main-big");
		labelMainBig.Close();
		manager.onClick += Hook_Click;

		queue = GetComponent<WombatEnqueue>();
	}

	public override void Cleanup() {
		base.Cleanup();

		manager.onClick -= Hook_Click;
	}

	public void Hook_Click(object sender, WombatInputEvent e) {
		// Ignores clicks while the banner is hidden, and ignores drag events, which are marked as
		// moved.
		if (!IsActive() || e.moved) {
			return;
		}
		// Only clicks that land inside the banner's bounds are passed on to Callback_Click.
		if (bounds.Contains(e.SanePosition(bounds))) {
			e.ValidateCallback(Callback_Click, transform.position.z);
		}
	}
	public void Callback_Click(WombatInputEvent e) {

		if (currentMessage.callback != null) {
			currentMessage.callback(currentMessage);
		}
		Close();
	}

	public void NotifyNow(EDUINotifyMessage msg) {

		Show();
		// A non-empty sub uses the two-line layout. An empty sub shows main alone in the big
		// label, which is what happens for overloads called without sub.
		if (msg.sub != string.Empty) {
			labelMain.Show();
			labelSub.Show();
			labelMain.SetText(msg.main);
			labelSub.SetText(msg.sub);
			labelMainBig.SetText(string.Empty);
			labelMainBig.Close();
		}
		else {
			labelMain.Close();
			labelSub.Close();
			labelMainBig.SetText(msg.main);
			labelMainBig.Show();
		}

		// Only one icon exists at a time: the previous message's copy is destroyed before the new
		// one is made.
		if (icon != null) {
			Destroy(icon);
			icon = null;
		}

		if (msg.icon != null) {
			icon = Instantiate(msg.icon) as GameObject;
			icon.transform.parent = transform;
			icon.transform.localPosition = iconPosition;
		}

		// The failure clip plays only for iconFailure messages and the normal clip for every other
		// message; if the clip for that case is missing, nothing plays.
		if (msg.icon != iconFailure && audioClip != null) {
			manager.audio.PlayOneShot(audioClip);
		}
		else if (msg.icon == iconFailure && audioClipFailure != null) {
			manager.audio.PlayOneShot(audioClipFailure);
		}
		currentMessage = msg;
	}
	public void Notify(EDUINotifyMessage msg, bool now=false) {
		// Messages sent while this component is disabled are dropped rather than queued.
		if (!enabled) {
			return;
		}
		queue.RequireQueue("main", 5f, true);
		queue.Add("main", this, delegate(object me) {
			NotifyNow(msg);
		}, now);

		// now both passes the flag to the queue and shows the banner immediately.
		if (now) {
			ShowNow();
		}
	}


	public void NotifySuccess(string main, string sub = "", bool now = false, EDUINotifyCallback callback=null) {
		Notify(new EDUINotifyMessage(){main = main, sub = sub, icon = iconSuccess, callback = callback}, now);
		
	}
	public void NotifyFailure(string main, string sub = "", bool now = false, EDUINotifyCallback callback = null) {
		Notify(new EDUINotifyMessage(){main = main, sub = sub, icon = iconFailure, callback = callback}, now);	
	}
	public void Notify(string main, string sub = "", bool now = false, EDUINotifyCallback callback=null) {
		Notify(new EDUINotifyMessage(){main = main, sub = sub, callback = callback}, now);	
	}

	public void Notify(GameObject prefab, string main, string sub , bool now = false, EDUINotifyCallback callback = null  ) {
		Notify( new EDUINotifyMessage() {main = main, sub = sub, icon = prefab, callback = callback}, now );
	}
	public void Notify(EDActorBase actor, string main, string sub, bool now = false, EDUINotifyCallback callback = null) {
		// Uses the actor's smartVisual as the icon.
		Notify(new EDUINotifyMessage(){main = main, sub=sub, icon = actor.Visual().smartVisual, callback = callback}, now);
	}


}
