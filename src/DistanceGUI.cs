/*
 * Shows meters travelled this run. The text updates on the gameplay manager's distance event, and
 * only when the distance exceeds the last value shown.
 */
using UnityEngine;
using QuameVio.Localization;

public class DistanceGUI : MonoBehaviour 
{
	public SpriteText distanceGUIText;
	public SpriteText metersText;
	
	private int m_lastDistance;
	
	public void Init()
	{
		distanceGUIText.Hide(false);
		distanceGUIText.Text = "0";
		metersText.Hide(false);
		
		// Starting at -1 makes the first event update the text, even at distance 0.
		m_lastDistance = -1;
		
		GameplayManager.instance.DistanceTraveledEvent += OnDistanceTraveled;
	}
	
	public void Exit()
	{
		distanceGUIText.Hide(true);
		metersText.Hide(true);

		GameplayManager.instance.DistanceTraveledEvent -= OnDistanceTraveled;
	}
	
	private void OnDistanceTraveled()
	{
		int newDistance = GameplayManager.instance.distanceThisRun;
		
		// Equal or smaller distances skip rewriting the text.
		if(newDistance > m_lastDistance)
		{
			distanceGUIText.Text = GameplayManager.instance.distanceThisRun.ToString();
			m_lastDistance = newDistance;
		}
	}
	
	public void Hide(bool hidden)
	{
		distanceGUIText.Hide(hidden);
		metersText.Hide(hidden);
	}
}
