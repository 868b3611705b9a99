/*
 * Circles the pug with attack erasers, each chasing one nearby baddie, and kills a baddie through
 * the BaddieManager when its eraser reports it erased. The erasers share one material built from
 * the prefab's material with the Eraser store icon, destroyed on Exit. Once remaining time reaches
 * one attack length, new attacks stop and the effects turn off.
 */
using UnityEngine;
using System.Collections.Generic;

public class EraserBuddy : Buddy
{
	public AttackEraser attackEraserPrefab;
	public Transform rotationCenterPoint;
	public ParticleSystem eraserTrailCloud;
	public int numberOfAttackErasers = 3;
	private Dictionary<Baddie, AttackEraser> m_activeAttackErasers;
	private AttackEraser[] m_eraserArray;
	private bool m_haveSentEndAttack;
	private Material m_attackEraserMaterial;

	private float m_radians;
	private const float m_rotationsPerSecond = -1f;
	private const float m_distanceFromPug = 150f;

	public override string type
	{
		get { return "Eraser"; }
	}

	public override void Init(Pug pug, BaddieManager bm)
	{
		base.Init(pug, bm);

		// apply the buddyIcon from the itemData to the prefab

		Texture2D buddyIconTexture = Resources.Load( ServiceLocator.Get.GetService<InventoryService>().GetPowerUpDataByType("Eraser").StoreIconPath) as Texture2D;
		
		Material attackEraserMaterial = new Material(attackEraserPrefab.GetComponent<Renderer>().sharedMaterial);
		attackEraserMaterial.mainTexture = buddyIconTexture;
		m_attackEraserMaterial = attackEraserMaterial;

		m_eraserArray = new AttackEraser[numberOfAttackErasers];
		for(int i = 0; i < m_eraserArray.Length; i++)
		{
			m_eraserArray[i] = Instantiate(attackEraserPrefab, transform.position, Quaternion.identity) as AttackEraser;
			// Phases are evenly spaced in [0, 1); with 3 erasers they are 0, 1/3 and 2/3.
			m_eraserArray[i].Init(rotationCenterPoint, (float)i/(float)m_eraserArray.Length);
			m_eraserArray[i].GetComponent<Renderer>().sharedMaterial = attackEraserMaterial;
		}
		m_activeAttackErasers = new Dictionary<Baddie, AttackEraser>();
		eraserTrailCloud.Play();
		pug.pugAnimations.StartEffect(PugAnimations.Effects.InvincibilitySparkle);
	}
	
	public override void FrameUpdate()
	{
		FollowPug();
		foreach(AttackEraser attackEraser in m_eraserArray)
		{
			if(attackEraser != null)
			{
				attackEraser.FrameUpdate();
			}
		}
		UpdateAttackErasers();
	}

	public override void Exit()
	{
		m_activeAttackErasers.Clear();
		m_activeAttackErasers = null;

		for(int i = m_eraserArray.Length-1; i >= 0; i--)
		{
			if(m_eraserArray[i] != null)
			{
				m_eraserArray[i].Exit();
			}
		}
		Destroy(m_attackEraserMaterial);
	}

	private void UpdateAttackErasers()
	{
		// EndAttack is sent only once, guarded by m_haveSentEndAttack. The sparkle and trail stops
		// repeat on every frame after that.
		if(m_timeRemaining <= attackEraserPrefab.attackTime)
		{
			if( ! m_haveSentEndAttack)
			{
				foreach(AttackEraser attackEraser in m_eraserArray)
				{
					attackEraser.EndAttack();
				}
				m_haveSentEndAttack = true;
			}
			m_pug.pugAnimations.StopEffect(PugAnimations.Effects.InvincibilitySparkle);
			eraserTrailCloud.Stop();
			return;
		}
		List<Baddie> baddieList = m_baddieManager.activeBaddies;
		// A baddie qualifies when it is within 256 units beyond the camera's top or bottom edge
		// and under 2000 units from the buddy.
		for(int i = baddieList.Count-1; i >= 0; i--)
		{
			Vector3 baddiePosition = baddieList[i].transform.position;
			// pretty much on the screen...
			if(baddiePosition.y < (PugCamera.topEdge + 256f) && baddiePosition.y > (PugCamera.bottomEdge - 256f) && Vector2.Distance(baddiePosition, transform.position) < 2000f)
			{
				AttackEraser retreivedEraser;
				// The dictionary maps each targeted baddie to its eraser, so no baddie gets two. A
				// baddie with no ready eraser is tried again next frame.
				if(m_activeAttackErasers.TryGetValue(baddieList[i], out retreivedEraser))
				{
					continue; // already being attacked, check next baddie
				}
				foreach(AttackEraser attackEraser in m_eraserArray)
				{
					if(attackEraser.readyToAttack)
					{
						attackEraser.AttackBaddie(baddieList[i]);
						attackEraser.BaddieErasedEvent += OnBaddieErased;
						m_activeAttackErasers.Add(baddieList[i], attackEraser);
						break;
					}
				}
			}
		}
	}

	private void OnBaddieErased(Baddie deadBaddie, AttackEraser victoriousEraser)
	{
		m_activeAttackErasers.Remove(deadBaddie);
		m_baddieManager.KillBaddie(deadBaddie);
		// This matches the subscription made for each attack, so a reused eraser holds one handler
		// at a time.
		victoriousEraser.BaddieErasedEvent -= OnBaddieErased;
	}

}
