using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A short notice (no internet, no video, a failed request) with its header and text (localisation
/// keys); the close button hides it.
/// </summary>
public class MessagePopup : GUIPopup
{
	public enum MessageType
	{
		NoInternet,
		NoVideo,
		RequestError
	}

	[Serializable]
	public class MessageInfo
	{
		public MessageType type;

		public string header;

		public string description;
	}

	[SerializeField] private tk2dTextMesh headerLabel;
	[SerializeField] private tk2dTextMesh descriptionLabel;
	[SerializeField] private List<MessageInfo> messages = new List<MessageInfo>();

	public void Initialize(MessageType type)
	{
		MessageInfo info = messages.Find(m => m.type == type);
		if (info != null)
		{
			headerLabel.text = LocalisationManager.LocalizedStringOrSource(info.header);
			descriptionLabel.text = LocalisationManager.LocalizedStringOrSource(info.description);
		}
	}
}
