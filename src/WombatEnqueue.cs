/*
 * Runs callbacks one at a time per named queue, with a pause between them. Each Update walks every
 * queue, and a queue runs its first item only when its timer has ended or is idle, then restarts
 * the timer with its interval. Items added in front reset the timer and get a chance to run at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WombatEnqueueItem
{
	public object Sender;
	public WombatEnqueueDelegate fn;
	
	public WombatEnqueueItem ()
	{
	}
	
	public void Run()
	{
		fn (Sender);
	}
}
public class WombatEnqueueQueue
{
	public string name;
		
	private WombatUITimer timer;
	private LinkedList<WombatEnqueueItem> queue;
	
	private float interval;
	private bool ignoreTimeScale;
	
	public WombatEnqueueQueue (string nm, float ivl=1f, bool iTS = false)
	{
		this.name = nm;
		this.interval = ivl;
		this.queue = new LinkedList<WombatEnqueueItem>();
		this.timer = new WombatUITimer ();
		this.ignoreTimeScale = iTS;
		
	}
	
	public void Progress()
	{
		if(this.queue.Count == 0)
			return;
		
		if(this.timer.Ended() || this.timer.Idle())
		{
			WombatEnqueueItem item = this.queue.First.Value;
			this.queue.RemoveFirst ();
			item.Run ();
			this.timer.Set (interval);
		}
	}
	
	public void Enqueue(WombatEnqueueItem item, bool infront = false)
	{
		if(!infront)
		{
			this.queue.AddLast (item);
		}
		else
		{
			this.queue.AddFirst (item);
			this.timer.Reset();
			this.Progress ();
		}
	}
	
	public int Count()
	{
		return this.queue.Count;
	}
}
public class WombatEnqueue : MonoBehaviour
{
	private Dictionary<string, WombatEnqueueQueue> queues;
	public float interval = 1f;
	
	public WombatEnqueue ()
	{
	}
	
	void Awake()
	{
		this.queues = new Dictionary<string, WombatEnqueueQueue>();
	}
	
	void Update()
	{
		// Iterates a copy, so a running item can create a new queue through RequireQueue without
		// breaking the loop.
		foreach(WombatEnqueueQueue queue in queues.Values.ToList())
		{
			queue.Progress ();
		}
	}
	
	public WombatEnqueueQueue RequireQueue(string name, float interval = 1f, bool ignoreTimeScale = false)
	{
		WombatEnqueueQueue queue;
		// interval and ignoreTimeScale only apply when the queue is created; an existing queue
		// keeps its own.
		this.queues.TryGetValue (name, out queue);
		if(queue == null)
		{
			queue = new WombatEnqueueQueue (name, interval, ignoreTimeScale);
			this.queues.Add (name, queue);
		}
		return queue;
	}
	
	public void Add(string queueName, object Sender, WombatEnqueueDelegate fn, bool infront = false)
	{
		this.RequireQueue (queueName, this.interval).Enqueue (new WombatEnqueueItem(){
				Sender = Sender,
				fn = fn,
		}, infront);
	}
	
	public int ItemsWaiting(string queueName)
	{
		// Creates the queue when missing, so an unknown name returns 0.
		return this.RequireQueue (queueName, this.interval).Count ();
	}
}
