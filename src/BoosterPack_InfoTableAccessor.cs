/*
 * Reads per-slot display data from the booster_infocharas table. Each getter fetches the infoParam
 * record and looks up a key built from a prefix plus the slot number, so slot 2 gives slot_img2. A
 * missing record or key gives an empty string, -1 or null, depending on the getter.
 */
using System.Collections;
using UnityEngine;

public class BoosterPack_InfoTableAccessor : TableAccessorCore
{
    const string tableFilename_g = "booster_infocharas.json";
    const string key_g = "infoParam";

    public BoosterPack_InfoTableAccessor()
    {
        // setup runs from the constructor, so the table is set up as soon as the accessor is
        // created.
        setup();
    }

    public void setup()
    {
        reset(tableFilename_g, "booster_infocharas");
    }

    public string getImageChara(int slot)
    {
        var data = get(key_g);
        if (data == null) {
            return string.Empty;
        }
        
        if (data.ContainsKey("slot_img" + slot)) {
            return (string)data["slot_img" + slot];
        } else {
            return string.Empty;
        }
    }
    
    /// <summary>
    /// 表示グレード取得
    /// </summary>
    /// <param name="slot"></param>
    /// <returns></returns>
    public int getImageGrade(int slot)
    {
    	var data = get(key_g);
        if (data == null) {
            return -1;
        }
    
    	if(data.ContainsKey("slot_grade" + slot))
    	{
    		int iRet = -1;
    		// TryParse writes 0 when parsing fails, so an unparseable grade returns 0 rather than
    		// -1.
    		int.TryParse(data["slot_grade" + slot].ToString() , out iRet);
    		
    		return iRet;
    	}
    	else
    	{
            return -1;
    	}
    }

    /// <summary>
    /// 表示位置取得
    /// </summary>
    /// <param name="slot"></param>
    /// <returns></returns>
    public ArrayList getPosition(int slot)
    {
        var data = get(key_g);
        if (data == null) {
            return null;
        }
        
        if (data.ContainsKey("slot_pos" + slot)) {
            // The cast throws if the entry is present but is not an ArrayList.
            return (ArrayList)data["slot_pos" + slot];
        } else {
            return null;
        }
    }

    /// <summary>
    /// 回転表示位置取得
    /// </summary>
    /// <param name="slot"></param>
    /// <returns></returns>
    public ArrayList getRotation(int slot)
    {
        var data = get(key_g);
        if (data == null) {
            return null;
        }
        
        if (data.ContainsKey("slot_rot" + slot)) {
            return (ArrayList)data["slot_rot" + slot];
        } else {
            return null;
        }
    }
}
