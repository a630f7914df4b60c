/*
 * Stores one avatar's base id, grade and voice id read from a hashtable, and looks up its image
 * asset name in the character table during setup; until setup runs, the getters return empty
 * strings and zero.
 */
using UnityEngine;
using System.Collections;

public class PoliticAvatorCache
{
	private int grade_ = 0;
	private string baseId_ = string.Empty;
	private string voiceId_ = string.Empty;
	private string imageName_ = string.Empty;

	public PoliticAvatorCache()
	{
	}

	~PoliticAvatorCache()
	{
		
	}
	
	public void setup(Hashtable hash)
	{
		baseId_ = (string)hash["baseId"];
		// The grade is stored as a boxed double, so it must be unboxed as double before narrowing;
		// a direct int cast would throw. For example, 3.0 becomes 3.
		grade_ = (int)((double)hash["grade"]);
		voiceId_ = (string)hash["voice"]; 

		CharacterTableAccessor _charaTableAxs = Singleton<CharacterTableAccessor>.Instance;
		imageName_ = _charaTableAxs.getImageAssetName(baseId_,grade_, "_3_01");
	}

	public string BaseId{get{return baseId_;} }
	public int Grade{get{return grade_;} }
	public string VoiceId{get{return voiceId_;} }
	public string ImageName{get{return imageName_;} }
}
