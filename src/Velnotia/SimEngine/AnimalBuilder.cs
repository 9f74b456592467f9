/*
 * Assembles an animal at Start from its flags. It always adds AnimalBehavior, adds CombatSystem if
 * HasCombat, adds PlayerController if player-controlled or else AnimalAI when IsAi, and adds a
 * MapMarker given the sprite and size.
 */
using UnityEngine;

namespace Velnotia.SimEngine
{
	public class AnimalBuilder : MonoBehaviour
	{	
		
		public bool IsPlayerContolled;
		
		public bool IsAi = true;
		
		public bool HasCombat = true;
		
		public bool IsShownOnMap = true;
		
		public Sprite mapMarker;
		
		public float markerSize = 15.0f;
		
		void Start(){
			
			AnimalBehavior animal = gameObject.AddComponent<AnimalBehavior>();
			
			if (HasCombat) {
				CombatSystem combat = gameObject.AddComponent<CombatSystem>();
			}
			
			if (IsPlayerContolled){
				PlayerController pc = gameObject.AddComponent<PlayerController>();
			}else if (IsAi){
				AnimalAI ai = gameObject.AddComponent<AnimalAI>();
			}	
			
			if (IsShownOnMap) {
				MapMarker mm = gameObject.AddComponent<MapMarker>();
				mm.markerSprite = mapMarker;
				mm.markerSize = markerSize;
			}
		}
	}
}
