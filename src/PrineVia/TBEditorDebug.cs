/*
 * Destroys its own GameObject in Awake, so in play nothing else here runs from the shown code.
 * VerifyManager maps a name to a PrineVia type and, if no instance exists in the scene, creates a
 * GameObject of that name with the component added by name.
 */
using UnityEngine;
using System;

namespace PrineVia{
	public class TBEditorDebug : MonoBehaviour{
		
		void Awake(){
			Destroy(gameObject);
		}
		
		void IterateManagers(){
		}
		
		void VerifyManager(string manager){
			// The manager name must be a type in the PrineVia namespace.
			Type testForType = Type.GetType("PrineVia."+manager);
			if(testForType == null){
				Debug.LogWarning("Component of type " + manager + " not recognized! Aborting manager check.");
				return;
			}
			UnityEngine.Object testForManager = FindObjectOfType(testForType);
			
			if(testForManager == null){
				Debug.Log("No " + manager + " object found. Generating at runtime...");
				GameObject _TBManager = new GameObject();
				_TBManager.name = manager;
				_TBManager.AddComponent(manager);
			}
		}
	}
}
