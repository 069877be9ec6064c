/*
 * Plain C# singleton, created eagerly, that caches loaded objects by key: heroes by ID, pets by ID
 * and tutorial objects by name, plus two single-object slots. Each Add keeps the first object
 * stored for a key and ignores later ones, and each Get returns null on a miss.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroResourceManager
{
	public static readonly HeroResourceManager SharedInstance = new HeroResourceManager();
	
	private Dictionary<int, Object> heroObjectCache = new Dictionary<int, Object>();
	private Dictionary<int, Object> petObjectCache = new Dictionary<int, Object>();
	private Dictionary<string, Object> tutorialObjectCache = new Dictionary<string, Object>();
	public Object UIRootObject = null;
	public Object FarBackGroundObject = null;
	
	public void AddHeroObject( int heroID, bool isSuper, Object heroObject )
	{
		// Super heroes are stored under a shifted key, heroID * 100 + 100, so hero 3 becomes 400;
		// Add and Get use the same mapping.
		if( isSuper ) heroID = heroID * 100 + 100;
		
		if( !heroObjectCache.ContainsKey( heroID ) ) {
			Debuger.Log( "Add Hero " + heroID + " to hero cache" );
			heroObjectCache.Add( heroID, heroObject );
		}
	}
	
	public Object GetHeroObject( int heroID, bool isSuper )
	{
		if( isSuper ) heroID = heroID * 100 + 100;
		
		if( heroObjectCache.ContainsKey( heroID ) ) {
			return heroObjectCache[heroID];
		}
		return null;
	}
	
	public void AddPetObject( int petID, Object petObject )
	{
		if( !petObjectCache.ContainsKey( petID ) ) {
			petObjectCache.Add( petID, petObject );
		}
	}
	
	public Object GetPetObject( int petID )
	{
		if( petObjectCache.ContainsKey( petID ) ) {
			return petObjectCache[petID];
		}
		return null;
	}
	
	public void AddTutorialObject( string name, Object tutorialObject )
	{
		if( !tutorialObjectCache.ContainsKey( name ) ) {
			tutorialObjectCache.Add( name, tutorialObject );
		}
	}
	
	public Object GetTutorialObject( string name )
	{
		if( tutorialObjectCache.ContainsKey( name ) ) {
			return tutorialObjectCache[name];
		}
		return null;
	}
	
	public void Clear()
	{
		// The tutorial cache is not cleared here.
		heroObjectCache.Clear();
		petObjectCache.Clear();
		UIRootObject = null;
		FarBackGroundObject = null;
	}
}
