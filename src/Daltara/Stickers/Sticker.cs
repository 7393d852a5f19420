/*
 * Holds an animated sticker's frames and playback settings as an asset, plus a serializable group
 * of signing options. CopyFrom mirrors another sticker and assigns a new index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Daltara.Stickers
{
	[System.Serializable]
	public class SigningSettings {
		public bool AutomaticSigning = false;
		
		public string ProvisioningProfile;
		public string ProvisioningProfileSpecifier;
	}

	public class Sticker : ScriptableObject
	{
		public string Name;
		public int Repetitions;
		public int Index;
		public int Fps=15;
		public bool Sequence = false;
		public List<Texture2D> Frames;

		public void CopyFrom(Sticker sticker, int i)
		{
			// Also sets the Unity object name so the copy carries the sticker's name.
			name = sticker.Name;
			Name = sticker.Name;
			Fps = sticker.Fps;
			Repetitions = sticker.Repetitions;
			Index = i;
			Sequence = sticker.Sequence;
			// Only the list reference is assigned, so both stickers share one frame list.
			Frames = sticker.Frames;
		}		
	}
}
