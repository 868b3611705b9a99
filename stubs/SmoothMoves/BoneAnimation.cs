// Stand-in for SmoothMoves' BoneAnimation: a bone-animated sprite. Its clips (mAnimationClips, from the scene
// data) play through the engine's Animation component beside it, each for its length in engine time; no bone
// is posed and nothing is drawn. Mesh colour, material swaps (on the Renderer) and bone texture swaps are kept.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
	[RequireComponent(typeof(Animation), typeof(Renderer))]
	public class BoneAnimation : MonoBehaviour, IEnumerable
	{
		/// <summary>The clips this animation was made with.</summary>
		public AnimationClipSM_Lite[] mAnimationClips;

		public Color mMeshColor = Color.white;

		List<AnimationStateSM> m_states;
		Material[] m_originalMaterials;
		readonly List<string[]> m_boneTextureSwaps = new List<string[]>();

		/// <summary>One state per clip, in clip order.</summary>
		public List<AnimationStateSM> mAnimationStates
		{
			get
			{
				if (m_states == null)
					MakeStates();
				return m_states;
			}
		}

		/// <summary>Puts the clips onto the Animation and makes their states.</summary>
		void MakeStates()
		{
			m_states = new List<AnimationStateSM>();
			Animation animation = GetComponent<Animation>();
			foreach (AnimationClipSM_Lite data in mAnimationClips ?? new AnimationClipSM_Lite[0])
			{
				AnimationClip clip = new AnimationClip { name = data.animationName, wrapMode = data.wrapMode, length = data.length };
				animation.AddClip(clip, clip.name);
				if (animation.clip == null)
					animation.clip = clip;
				m_states.Add(new AnimationStateSM(animation, clip.name));
			}
		}

		public AnimationStateSM this[string name]
		{
			get { return mAnimationStates.Find(s => s.name == name); }
		}

		public IEnumerator GetEnumerator()
		{
			return mAnimationStates.GetEnumerator();
		}

		public bool isPlaying
		{
			get { return GetComponent<Animation>().isPlaying; }
		}

		public bool AnimationClipExists(string animationName)
		{
			return this[animationName] != null;
		}

		public bool IsPlaying(string animationName)
		{
			return GetComponent<Animation>().IsPlaying(animationName);
		}

		/// <summary>Plays the first clip.</summary>
		public bool Play()
		{
			return mAnimationStates.Count > 0 && Play(mAnimationStates[0].name);
		}

		public bool Play(string animationName)
		{
			return AnimationClipExists(animationName) && GetComponent<Animation>().Play(animationName);
		}

		public void PlayQueued(string animationName)
		{
			if (AnimationClipExists(animationName))
				GetComponent<Animation>().PlayQueued(animationName);
		}

		public void CrossFade(string animationName, float fadeLength)
		{
			if (AnimationClipExists(animationName))
				GetComponent<Animation>().CrossFade(animationName, fadeLength);
		}

		public void CrossFadeQueued(string animationName, float fadeLength)
		{
			if (AnimationClipExists(animationName))
				GetComponent<Animation>().CrossFadeQueued(animationName, fadeLength);
		}

		public void Stop()
		{
			GetComponent<Animation>().Stop();
		}

		/// <summary>Poses the bones at the states' times; there are no bones to pose here.</summary>
		public void Sample()
		{
		}

		public void SetMeshColor(Color color)
		{
			mMeshColor = color;
		}

		/// <summary>Puts the new material in place of the original one on the renderer.</summary>
		public void SwapMaterial(Material original, Material newMaterial)
		{
			Renderer meshRenderer = GetComponent<Renderer>();
			Material[] materials = meshRenderer.sharedMaterials;
			if (m_originalMaterials == null)
				m_originalMaterials = (Material[])materials.Clone();
			for (int i = 0; i < materials.Length; i++)
				if (materials[i] == original)
					materials[i] = newMaterial;
			meshRenderer.sharedMaterials = materials;
		}

		/// <summary>Gives the renderer back the materials it had before the first swap.</summary>
		public void RestoreOriginalMaterials()
		{
			if (m_originalMaterials != null)
			{
				GetComponent<Renderer>().sharedMaterials = m_originalMaterials;
				m_originalMaterials = null;
			}
		}

		/// <summary>Shows the new texture wherever the bone showed the original one.</summary>
		public void SwapBoneTexture(string boneName, string originalAtlasName, string originalTextureName, string newAtlasName, string newTextureName)
		{
			m_boneTextureSwaps.Add(new[] { boneName, originalAtlasName, originalTextureName, newAtlasName, newTextureName });
		}

		/// <summary>Not SmoothMoves API, for the host's show: the swaps in force, each as bone, original atlas and texture, new atlas and texture.</summary>
		public IEnumerable<string[]> boneTextureSwaps
		{
			get { return m_boneTextureSwaps; }
		}

		/// <summary>Drops the bone's texture swaps, so it shows its own textures again.</summary>
		public void RestoreBoneTexture(string boneName)
		{
			m_boneTextureSwaps.RemoveAll(swap => swap[0] == boneName);
		}

		void Awake()
		{
			// The clips go onto the Animation before its Start, which plays the first one if it plays by itself.
			if (m_states == null)
				MakeStates();
		}
	}
}
