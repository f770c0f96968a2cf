/*
 * Counts exits from four trigger colliders named Col01 to Col04 and calls mana.CandySizeChange
 * with a rising step after every four counted exits. An exit counts only if it is from a different
 * collider than the last one left, so leaving the same one twice counts once, while alternating
 * between two still counts.
 */
using UnityEngine;

public class CandyMake : MonoBehaviour {

	public Manager02 mana;
	int colcnt = 0;
	int sizecnt = 0;
	bool iscol01 = false;
	bool iscol02 = false;
	bool iscol03 = false;
	bool iscol04 = false;

	void OnTriggerExit(Collider col){
		if (col.name == "Col01" && !iscol01) {
			iscol01 = true;
			iscol02 = false;
			iscol03 = false;
			iscol04 = false;
			colcnt++;
			// Example: leaving Col01, Col02, Col03, Col04 brings colcnt to 4, so it resets to 0
			// and sizecnt 1 is passed.
			if (colcnt == 4) {
				colcnt = 0;
				sizecnt++;
				mana.CandySizeChange (sizecnt);
			}
		} else if (col.name == "Col02" && !iscol02) {
			iscol01 = false;
			iscol02 = true;
			iscol03 = false;
			iscol04 = false;
			colcnt++;
			if (colcnt == 4) {
				colcnt = 0;
				sizecnt++;
				mana.CandySizeChange (sizecnt);
			}
		} else if (col.name == "Col03" && !iscol03) {
			iscol01 = false;
			iscol02 = false;
			iscol03 = true;
			iscol04 = false;
			colcnt++;
			if (colcnt == 4) {
				colcnt = 0;
				sizecnt++;
				mana.CandySizeChange (sizecnt);
			}
		} else if (col.name == "Col04" && !iscol04) {
			iscol01 = false;
			iscol02 = false;
			iscol03 = false;
			iscol04 = true;
			colcnt++;
			if (colcnt == 4) {
				colcnt = 0;
				sizecnt++;
				mana.CandySizeChange (sizecnt);
			}
		}		
	}

}
