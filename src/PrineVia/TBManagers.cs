/*
 * Works as a persistent registry of manager components, keyed by each type's full name in static
 * dictionaries shared by every instance. Awake keeps the first TBManagers only. It builds the
 * "super" managers, which survive resets, and the per-scene managers under this object, then marks
 * it DontDestroyOnLoad. Get returns a registered component through its callback, or queues the
 * callback until Set registers that type. Reset drops non-super managers and pending requests,
 * then recreates the per-scene ones.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using System.Reflection;

namespace PrineVia {
public class TBManagers : MonoBehaviour {
	static Dictionary<string, MonoBehaviour> references = new Dictionary<string, MonoBehaviour>();
	private static Dictionary<string, MonoBehaviour> superReferences = new Dictionary<string, MonoBehaviour>();
	static Dictionary<string, Action<MonoBehaviour> > requests  = new Dictionary<string, Action<MonoBehaviour> >();
	static Dictionary<string, List<string>> requestSources = new Dictionary<string, List<string>>();

	void Awake () {
		// A TBManagers carried over from an earlier scene makes any newer copy destroy itself.
		if(FindObjectsOfType(typeof(TBManagers)).Length > 1) {
			Destroy(this.gameObject);
			return;
		}
		
		AddSuperManager<TBGameStateManager>();
		AddSuperManager<TBInputManager>();
		AddSuperManager<TBSceneManager>();
		AddSuperManager<OVRGamepadController>();
		Initialize();
		
		DontDestroyOnLoad(this.gameObject);
	}
	void Initialize () {
		AddManager<TBEditorDebug>();
		AddManager<TBCameraManager>();
	}

	public void Set<T>(T script, bool parent = false, bool super = false) where T : MonoBehaviour {
		if(references.ContainsKey(typeof(T).ToString())) {
			references[typeof(T).ToString()] = script;
		}
		else {
			references.Add(typeof(T).ToString(), script);
		}

		// All callbacks queued for this type run once with the new component and are then removed,
		// so a later Set of the same type does not fire them again.
		if(requests.ContainsKey(typeof(T).ToString())) {
			requests[typeof(T).ToString()].Invoke(references[typeof(T).ToString()]);
			requests.Remove(typeof(T).ToString());
			requestSources.Remove(typeof(T).ToString());
		}

		if(parent) {
			script.transform.parent = GameObject.Find("TBManagers").transform;
		}
		if(super) {
			if(superReferences.ContainsKey(typeof(T).ToString())) {
				superReferences[typeof(T).ToString()] = script;
			}
			else {
				superReferences.Add(typeof(T).ToString(), script);
			}
		}
	}
	
	void AddManager<T>() where T : MonoBehaviour {
		GameObject manager = new GameObject(typeof(T).ToString());
		manager.transform.parent = this.gameObject.transform;
		MonoBehaviour comp = manager.AddComponent<T>();
		
		//Trim off the namespace (if it exists) so it keeps the hierarchy clean
		string name = manager.name;
		// For example, "PrineVia.TBCameraManager" becomes "TBCameraManager".
		int pos_lastperiod = name.LastIndexOf(".");
		if (pos_lastperiod >= 0) {
			manager.name = name.Substring(pos_lastperiod+1);
		}
		
		this.Set<T>(comp as T);
	}

	void AddSuperManager<T>() where T : MonoBehaviour {
		GameObject manager = new GameObject(typeof(T).ToString());
		manager.transform.parent = this.gameObject.transform;
		MonoBehaviour comp = manager.AddComponent<T>();
		
		//Trim off the namespace (if it exists) so it keeps the hierarchy clean
		string name = manager.name;
		int pos_lastperiod = name.LastIndexOf(".");
		if (pos_lastperiod >= 0) {
			manager.name = name.Substring(pos_lastperiod+1);
		}
		
		this.Set<T>(comp as T, false, true);
	}
	
	public void Get<T> (Action<MonoBehaviour> callback) where T : MonoBehaviour {
		if(references.ContainsKey(typeof(T).ToString())) {
			callback(references[typeof(T).ToString()] as T);
		}
		else {
			// Frame 1 is the method that called Get; its declaring type's name is recorded beside
			// the queued callback.
			StackFrame frame = new StackFrame(1);
		    MethodBase method = frame.GetMethod(); 
		    Type type = method.DeclaringType;
			string name = type.ToString();

			if(!requests.ContainsKey(typeof(T).ToString())) {
				requests.Add(typeof(T).ToString(), callback);
				requestSources.Add(typeof(T).ToString(), new List<string>());
				requestSources[typeof(T).ToString()].Add(name);
			}
			else {
				// Several waiters for the same type combine into one multicast delegate.
				requests[typeof(T).ToString()] += callback;
				requestSources[typeof(T).ToString()].Add(name);
			}
		}
	}

	public void PurgeManagers() {
		// Per-scene managers are detached from this object before their entries are dropped.
		foreach(MonoBehaviour mb in references.Values) {
			if(mb != null) {
				mb.transform.parent = null;
			}
		}
		references.Clear();
		foreach(MonoBehaviour mb in superReferences.Values) {
			if(mb != null) {
				mb.transform.parent = transform;
			}
		}
		// After a purge, only super managers are registered, and requests still pending are
		// discarded without being called.
		references = new Dictionary<string, MonoBehaviour>(superReferences);
		requests.Clear();
		requestSources.Clear();
	}
	
	public void Reset () {
		PurgeManagers();
		this.Initialize();
	}
}
}
