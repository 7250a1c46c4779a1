/*
 * Loads two text resources once and splits each into lines. On each GetNewMessage call, it picks
 * one prompt and one response independently at random and passes them to the MessagesScreen on the
 * same object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

[RequireComponent(typeof(MessagesScreen))]
public class MessageGenerator : MonoBehaviour
{
	MessagesScreen _messages;
	
	TextAsset _npcMessagesRaw;
	TextAsset _playerResponsesRaw;
	
	List<string> _npcMessages;
	List<string> _playerResponse;
	
	void Awake()
	{
		_messages = GetComponent<MessagesScreen>();
		_npcMessagesRaw = Resources.Load<TextAsset>("Prompts");
		_playerResponsesRaw = Resources.Load<TextAsset>("Responses");
		// form the lists of messages from the raw text assets
		_npcMessages = _npcMessagesRaw.text.Split('\n').ToList();
		_playerResponse = _playerResponsesRaw.text.Split('\n').ToList();
	}
    public void GetNewMessage(int difficulty)
	{
		
		// Random.Range with int arguments excludes the maximum, so any index from 0 to Count-1 can
		// be chosen.
		SetNewMessage(_npcMessages[UnityEngine.Random.Range(0,_npcMessages.Count)], 
		              _playerResponse[UnityEngine.Random.Range(0, _playerResponse.Count)]);
	} 
	
	void SetNewMessage(string prompt, string response)
	{ 
		
		
		_messages.UpdateNPCText(prompt);
		
		// The prompt text is updated before the new response starts.
		_messages.StartNewResponse(response);
	}
}
