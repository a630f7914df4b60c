/*
 * Reads character rows from character.json under the "character" key and builds the asset name of
 * a character's image for a grade.
 */
using System.Collections;

/*
    キャラクターテーブルアクセッサ
*/
public class CharacterTableAccessor : TableAccessorCore
{
	private const string tableFilename_g = "character.json";

	public CharacterTableAccessor()
	{
		reset(tableFilename_g, "character");
	}

	// The character's image for the grade: <image>_<grade><suffix>.
	public string getImageAssetName(string baseId, int grade, string suffix)
	{
		Hashtable data = get(baseId);
		// A missing row gives an empty name. For a row with image "hero", grade 3 and suffix "_s",
		// the result is "hero_3_s".
		if (data == null) {
			return string.Empty;
		}
		return (string)data["image"] + "_" + grade + suffix;
	}
}
