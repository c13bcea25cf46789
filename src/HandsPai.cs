/*
 * Keeps the hand tiles of all four seats on the table. Start creates fourteen Majiang objects per
 * seat, and each slot's Visible flag marks whether that slot holds a tile. Slot 0 sits apart from
 * slots 1 to 13 and holds the drawn tile, and BubbleSort moves hidden tiles forward so that a hand
 * fills the tail slots. Fapai, Qipai, Chupai and HideOperPai show or hide slots: seat MINE's tiles
 * are matched by value, while other seats lose tiles from random slots. Only seat MINE's tiles
 * forward clicks through eventsHandsPai, and Start must run before any other call because it
 * creates the lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class HandsPai : PaiArr {
	/// <summary>
	/// Slots per seat: slot 0 for the drawn tile plus 13 hand slots. It is also the length of
	/// allPaiPos.
	/// </summary>
	const int cnPaiNum = 14;
	public byte huPai;
	public bool isZimo;
	/// <summary>
	/// One list of 14 Majiang per seat, left null until Start runs. List order is slot order.
	/// </summary>
	List<Majiang>[] AllPai = new List<Majiang>[4];
	Vector3[] allPaiPos = new Vector3[cnPaiNum];
	/// <summary>
	/// Read by SetLeftPai together with huPai and isZimo, and reset to -1 there.
	/// </summary>
	public int winIndex = -1;
	public event MjClick eventsHandsPai;
	public bool CanChupai
	{
		get{
			// Counts the visible seat-0 tiles. A remainder of 2 (14, 11, 8, 5 or 2 tiles) means
			// the hand holds a tile it can discard.
			return GetHandsPaiIndex(0).Count % 3 == 2;
		}
	}
	public void OpenEvents(bool val){
		foreach (var item in AllPai[0]) {
			if(item.Visible)item.EventsEnable = val;
		}
	}
	/// <summary>
	/// Returns a fixed slot per seat, and slot 7 for any seat other than MINE, RIGHT and OPPOSITE.
	/// </summary>
	public Majiang GetHupaiLookAt (byte playerindex) {
		if(playerindex == (byte)SeatIndex.MINE){
			return AllPai[playerindex][3];
		}else if(playerindex == (byte)SeatIndex.RIGHT){
			return AllPai[playerindex][5];
		}else if(playerindex == (byte)SeatIndex.OPPOSITE){
			return AllPai[playerindex][4];
		}
		return AllPai[playerindex][7];
	}
	void Start(){
		for (int i = 0; i < 4; i++) {
			AllPai[i] = new List<Majiang>();
		}
		InitAllPos ();
		for (int i = 0; i < 4; i++) {
			for (int j = 0; j < cnPaiNum; j++) {
				GameObject objMj = Instantiate(prefPai) as GameObject;
				Majiang mj = objMj.GetComponent<Majiang>();
				mj.SetParent(keyPoint[i]);
				mj.LocalPos = allPaiPos[j];
				mj.Visible = false;
				// Only seat MINE's tiles subscribe, so eventsHandsPai fires only for clicks on the
				// own hand.
				if(i == (byte)SeatIndex.MINE)mj.eventPai += myPaiEvents;
				AllPai[i].Add(mj);
			}
		}
	}
	void myPaiEvents(Majiang val, int way){
		if(eventsHandsPai!=null)eventsHandsPai(val, way);
	}
	void InitAllPos () {
		for (int i = 0; i < cnPaiNum; i++) {
			// Slot i sits at (i - 14) * xoffset, so slot 1 is at -13 and slot 13 at -1 times
			// xoffset. Slot 0 is then moved to +0.5, which leaves a gap of 1.5 offsets before the
			// drawn tile.
			allPaiPos[i] = (i - cnPaiNum) * xoffset;
			if(i == 0){
				allPaiPos[i] = 0.5f * xoffset;
			}
		}
	}
	public void Init(){
		for (int i = 0; i < 4; i++) {
			for (int j = 0; j < cnPaiNum; j++) {
				AllPai[i][j].SetLocalPos(allPaiPos[j]);
				AllPai[i][j].Visible = false;
			}
		}
	}
	public void Chupai(byte playerIndex, byte val){
		if(playerIndex == (byte)SeatIndex.MINE){
			for (int i = 0; i < AllPai[playerIndex].Count; i++) {
				// Hides only the first visible tile with this value, so a pair loses one copy.
				// Nothing changes when no tile matches.
				if(AllPai[playerIndex][i].PaiVal == val && AllPai[playerIndex][i].Visible){
					AllPai[playerIndex][i].Visible = false;
					PaiArr.ReColor();
					break;
				}
			}
		}else{
			// Other hands show no faces, so any one visible slot is hidden.
			FindRndPaiHide(playerIndex, 1);
		}
	}

	public Majiang GetMyHandRandomPai(){
		// Prefers the first visible own tile whose Huase equals this player's DingQueArr entry.
		// Otherwise it returns slot 0 if visible, else slot 13.
		byte dingque = GameRun.Self.currDeskData.DingQueArr[0];
		foreach (var item in AllPai[0]) {
			if(item.Visible && item.Huase == dingque)
				return item;
		}
		if(AllPai[0][0].Visible)
			return AllPai[0][0];
		return AllPai[0][13];
	}
	public void Qipai(byte playerIndex, PaiOper oper, byte val){
		if (playerIndex == (byte)SeatIndex.MINE) {
			AllPai[playerIndex][0].PaiVal = val;
			AllPai[playerIndex][0].To2D = true;
			// Replacement draws after a gang, PIZI, LAIZIG or BUHUA get the larger stand
			// animation. A plain draw only switches the tile to 2D.
			if(oper == PaiOper.OPER_MGANG || oper == PaiOper.OPER_BGANG || oper == PaiOper.OPER_AGANG)
				AllPai[playerIndex][0].PlayAni(MjAni.mjStandBigAni, true);
			if(oper == PaiOper.OPER_PIZI || oper == PaiOper.OPER_LAIZIG)
				AllPai[playerIndex][0].PlayAni(MjAni.mjStandBigAni, true);
			if(oper == PaiOper.OPER_BUHUA)
				AllPai[playerIndex][0].PlayAni(MjAni.mjStandBigAni, true);
			AllPai[playerIndex][0].SetLaizi(LaiziArr, GangArr);
		}else{
			if(AllPai[playerIndex][0].Visible){
				//把最后一张牌插入patten.
				SortHandsPai(playerIndex, false);
				AllPai[playerIndex][0].Visible = true;
			}else{
				AllPai[playerIndex][0].Visible = true;
			}
		}

	}

	public void SetPlayerHandsPai(byte playerIndex, List<byte> paiArr){
		int n = paiArr.Count;
		// A full list of 14 values fills from slot 0. Any other count fills from slot 1, so 13
		// values land in slots 1-13.
		int i = 1;
		if(n == cnPaiNum){
			i = 0;
		}
		foreach (var item in paiArr) {
			AllPai[playerIndex][i++].PaiVal = item;
		}
	}

	public void SetPlayerLeftPai(byte playerIndex, List<byte> pai, byte lastpai){
		int i = 0;
		bool logF = false;
		// Only other seats are revealed here; a call for seat MINE changes nothing.
		if(playerIndex != (byte)SeatIndex.MINE){
			if(AllPai[playerIndex][0].Visible){
				AllPai[playerIndex][0].PaiVal = lastpai;
				for (int j = 1; j < cnPaiNum; j++) {
					if(AllPai[playerIndex][j].Visible){
						if(logF == false)
							if(pai[i] == lastpai){
								i++;
								logF = true;
							}
						AllPai[playerIndex][j].PaiVal = pai[i++];
					}
				}
			}else{
				// Without a drawn tile, the visible slots take pai's values in order.
				foreach (var item in AllPai[playerIndex]) {
					if(item.Visible)
						item.PaiVal = pai[i++];
				}
			}
		}
	}
	public void Fapai(byte playerIndex, int index, byte num){
		// A batch that would run past slot 13 is ignored entirely, sound included.
		if(index + num <= cnPaiNum){
			for (int i = 0; i < num; i++) {
				// Own tiles turn face up in 2D; other seats' slots are only made visible.
				if(playerIndex == (byte)SeatIndex.MINE){
					AllPai[playerIndex][index + i].To2D = true;
					AllPai[playerIndex][index + i].PlayAni(MjAni.mjStandAni, true);
				}else{
					AllPai[playerIndex][index + i].Visible = true;
					AllPai[playerIndex][index + i].PlayAni(MjAni.mjStandAni1, true);
				}
			}
			SoundHelper.Self.PlaySound("qipai");
		}
	}
	List<byte> GetHandsPaiIndex(byte playerIndex){
		List<byte> idx = new List<byte>();
		// Visible slot indices come back in ascending order.
		for (byte i = 0; i < AllPai[playerIndex].Count; i++) {
			if(AllPai[playerIndex][i].Visible){
				idx.Add(i);
			}
		}
		return idx;
	}
	
	void FindRndPaiHide(byte playerIndex, byte num){
		List<byte> idx = GetHandsPaiIndex(playerIndex);
		// Acts only when more tiles are visible than are to be hidden. It hides num consecutive
		// entries of the visible list, starting at a random offset below Count - num. With 13
		// visible and num 2 the start is 0..10, so the highest visible slot is never picked.
		if(idx.Count > num){
			int wayIndex = UnityEngine.Random.Range(0, 100) % (idx.Count - num);
			for (byte i = 0; i < num; i++) {
				AllPai[playerIndex][idx[wayIndex + i]].Visible = false;
			}
		}
	}
	public void SetLaiziFlg(byte playerindex){
		foreach (Majiang item in AllPai[playerindex]) {
			if(item.Visible)
				item.SetLaizi(LaiziArr, GangArr);
		}
	}
	public List<byte> GetPlayerPai(byte playerindex){
		List<byte> pais = new List<byte>();
		foreach (Majiang item in AllPai[playerindex]) {
			// Always yields 14 entries, one per slot, with 0 for an empty slot.
			if(item.Visible)
				pais.Add(item.PaiVal);
			else
				pais.Add(0);
		}
		//如果是对手打出的牌，手上就没有牌了，要手动加上打出的牌值
		if(AllPai[playerindex][0].Visible == false)
			pais[0] = PaiArr.CurrDachuPai.PaiVal;
		return pais;
	}
	public void HideOperPai(byte playerIndex, PaiOper oper, byte val){
		switch (oper) {
		case PaiOper.OPER_CHI_L:
			if(playerIndex == (byte)SeatIndex.MINE){
				// Values below 5 wrap within 1..4: val 4 hides 1 and 2, and val 2 hides 3 and 4.
				// Larger values hide val+1 and val+2.
				if(val < 5){
					FindAndHide((byte)(val % 4 + 1), playerIndex);
					FindAndHide((byte)((val + 1) % 4 + 1), playerIndex);
				}else{
					FindAndHide((byte)(val + 1), playerIndex);
					FindAndHide((byte)(val + 2), playerIndex);
				}
			}else{
				FindRndPaiHide(playerIndex, 2);
			}
			break;
		case PaiOper.OPER_CHI_M:
			if(playerIndex == (byte)SeatIndex.MINE){
				if(val < 5){
					// The pair is val and the value two steps on, wrapping within 1..4 below 5
					// (val 3 gives 3 and 1).
					FindAndHide(val, playerIndex);
					FindAndHide((byte)((val + 1) % 4 + 1), playerIndex);
				}else{
					FindAndHide(val, playerIndex);
					FindAndHide((byte)(val + 2), playerIndex);
				}
			}else{
				FindRndPaiHide(playerIndex, 2);
			}
			break;
		case PaiOper.OPER_CHI_R:
			if(playerIndex == (byte)SeatIndex.MINE){
				if(val < 5){
					// The pair is val and the next value, wrapping within 1..4 below 5.
					FindAndHide(val, playerIndex);
					FindAndHide((byte)(val % 4 + 1), playerIndex);
				}else{
					FindAndHide(val, playerIndex);
					FindAndHide((byte)(val + 1), playerIndex);
				}
			}else{
				FindRndPaiHide(playerIndex, 2);
			}
			break;
		case PaiOper.OPER_PENG:
			if(playerIndex == (byte)SeatIndex.MINE){
				// Each FindAndHide call removes another visible copy of val. If fewer copies are
				// visible, the extra calls do nothing.
				FindAndHide(val, playerIndex);
				FindAndHide(val, playerIndex);
			}else{
				FindRndPaiHide(playerIndex, 2);
			}
			break;
		case PaiOper.OPER_MGANG:
			if(playerIndex == (byte)SeatIndex.MINE){
				FindAndHide(val, playerIndex);
				FindAndHide(val, playerIndex);
				FindAndHide(val, playerIndex);
			}else{
				FindRndPaiHide(playerIndex, 3);
			}
			break;
		case PaiOper.OPER_AGANG:
			if(playerIndex == (byte)SeatIndex.MINE){
				FindAndHide(val, playerIndex);
				FindAndHide(val, playerIndex);
				FindAndHide(val, playerIndex);
				FindAndHide(val, playerIndex);
			}else{
				FindRndPaiHide(playerIndex, 4);
			}
			break;
		case PaiOper.OPER_BGANG:
			if(playerIndex == (byte)SeatIndex.MINE){
				FindAndHide(val, playerIndex);
			}else{
				FindRndPaiHide(playerIndex, 1);
			}
			break;
		case PaiOper.OPER_PIZI:
			if(playerIndex == (byte)SeatIndex.MINE){
				FindAndHide(val, playerIndex);
			}else{
				FindRndPaiHide(playerIndex, 1);
			}
			break;
		case PaiOper.OPER_LAIZIG:
			if(playerIndex == (byte)SeatIndex.MINE){
				FindAndHide(val, playerIndex);
			}else{
				FindRndPaiHide(playerIndex, 1);
			}
			break;
		case PaiOper.OPER_BUHUA:
			if(playerIndex == (byte)(SeatIndex.MINE)){
				FindAndHide(val, playerIndex);
			}else{
				FindRndPaiHide(playerIndex, 1);
			}
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// First visible tile in slot order with this value, or null.
	/// </summary>
	public Majiang FindPai(byte pai, byte playerIndex){
		//select it
		foreach (Majiang item in AllPai[playerIndex]) {
			if(item.PaiVal == pai && item.Visible){
				return item;
			}
		}
		return null;
	}
	public void FindAndHide(byte pai, byte playerIndex){
		//select it
		Majiang mj = FindPai(pai, playerIndex);
		if(mj != null){
			mj.Visible = false;
		}
	}
	/// <summary>
	/// Highlights in seat 0 the tiles that HideOperPai would hide for seat MINE in the chi, peng,
	/// gang, PIZI and LAIZIG cases, using the same value arithmetic.
	/// </summary>
	public void ActiveOperPai(byte val, PaiOper oper){
		switch (oper) {
		case PaiOper.OPER_CHI_L:
			if(val < 5){
				FindpaiChangecol((byte)(val % 4 + 1));
				FindpaiChangecol((byte)((val + 1) % 4 + 1));
			}else{
				FindpaiChangecol((byte)(val + 1));
				FindpaiChangecol((byte)(val + 2));
			}
			break;
		case PaiOper.OPER_CHI_M:
			if(val < 5){
				FindpaiChangecol(val);
				FindpaiChangecol((byte)((val + 1) % 4 + 1));
			}else{
				FindpaiChangecol(val);
				FindpaiChangecol((byte)(val + 2));
			}
			break;
		case PaiOper.OPER_CHI_R:
			if(val < 5){
				FindpaiChangecol(val);
				FindpaiChangecol((byte)(val % 4 + 1));
			}else{
				FindpaiChangecol(val);
				FindpaiChangecol((byte)(val + 1));
			}
			break;
		case PaiOper.OPER_PENG:
			FindpaiChangecol(val, 2);
			break;
		case PaiOper.OPER_MGANG:
			FindpaiChangecol(val, 3);
			break;
		case PaiOper.OPER_AGANG:
			FindpaiChangecol(val, 4);
			break;
		case PaiOper.OPER_BGANG:
		case PaiOper.OPER_PIZI:
		case PaiOper.OPER_LAIZIG://基础 癞子_百搭
			FindpaiChangecol(val);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Marks every visible own tile whose value is not a key of tingPaiDic with MjColor.unclick.
	/// </summary>
	public void LockOperPai(PlayerOper oper){
		foreach (var item in AllPai[(byte)SeatIndex.MINE]) {
			if(item.Visible && !oper.tingPaiDic.ContainsKey(item.PaiVal))
				PaiArr.ChangeColor(item, MjColor.unclick);
		}
	}

	void FindpaiChangecol(byte val){
		//select it
		Majiang mj = FindPai(val, 0);
		if(mj != null){
			PaiArr.ChangeColor(mj, MjColor.active);
		}
	}
	/// <summary>
	/// Colors at most count visible tiles of val, in slot order.
	/// </summary>
	void FindpaiChangecol(byte val, byte count){
		//select it
		int n = 0;
		foreach (var item in AllPai[(byte)SeatIndex.MINE]) {
			if(n < count && item.PaiVal == val && item.Visible)
			{
				PaiArr.ChangeColor(item, MjColor.active);
				n++;
			}
		}
	}

	/// <summary>
	/// An animated sort for other seats runs as a coroutine. An unanimated sort snaps every tile of
	/// any seat to its slot at once. An animated sort for seat MINE sorts first and may rotate the
	/// last slot to slot 0.
	/// </summary>
	public void SortHandsPai(byte playerIndex, bool needAni){
		if(needAni && playerIndex != (byte)SeatIndex.MINE){
			StartCoroutine(Sort(playerIndex));
		}else if(needAni == false){
			BubbleSort(playerIndex);
			for (int i = 0; i < cnPaiNum; i++) {
				AllPai[playerIndex][i].MoveTo(allPaiPos[i]);
			}
		}else if(needAni && playerIndex == (byte)SeatIndex.MINE){
			BubbleSort(playerIndex);
			// With a count ready to discard, slot 13 (the last sorted visible tile) moves to slot
			// 0 and the rest shift up one. For example, 11 tiles in slots 3-13 end up in slot 0
			// and slots 4-13.
			if(GetHandsPaiIndex(playerIndex).Count % 3 == 2)
			{
				Majiang tmp = AllPai[playerIndex][13];
				AllPai[playerIndex].Insert(0, tmp);
				AllPai[playerIndex].RemoveAt(AllPai[playerIndex].Count - 1);
			}
			for (int i = 0; i < cnPaiNum; i++) {
				AllPai[playerIndex][i].MoveTo(allPaiPos[i]);
			}
		}
	}

	IEnumerator Sort(byte playerIndex){
		if(AllPai[playerIndex][0].Visible){
			Majiang tmp = AllPai[playerIndex][0];
			List<byte> idx = GetHandsPaiIndex(playerIndex);
			// Picks a random target among the slots that a sorted hand of this size occupies. With
			// c visible tiles it lies in 14-c..13, for example 3..13 for 11 tiles.
			int tmpidx = cnPaiNum - idx.Count + UnityEngine.Random.Range(0, 100) % (idx.Count);
			// Inserting before removing keeps the list at 14 entries with tmp in it once, even
			// when the target is 0.
			AllPai[playerIndex].Insert(tmpidx, tmp);
			AllPai[playerIndex].RemoveAt(0);
			BubbleSort(playerIndex);
			// The drawn tile lifts and travels to the random target over 0.3 s. Then every tile
			// settles into its sorted slot.
			tmp.PlayAni(MjAni.mjMoveBeg, false);
			yield return new WaitForSeconds(0.1f);	
			tmp.MoveTo(allPaiPos[tmpidx], 0.3f);
			yield return new WaitForSeconds(0.3f);
			
			for (int i = 0; i < cnPaiNum; i++) {
				AllPai[playerIndex][i].MoveTo(allPaiPos[i], 0.1f);
			}
			yield return new WaitForSeconds(0.1f);			
			tmp.PlayAni(MjAni.mjMoveEnd, true);
		}else{
			BubbleSort(playerIndex);
			for (int i = 0; i < cnPaiNum; i++) {
				AllPai[playerIndex][i].MoveTo(allPaiPos[i], 0.3f);
			}
		}
	}
	void BubbleSort(byte playerIndex) {
		// Each pass bubbles from the end. A hidden tile moves ahead of a visible one, so visible
		// tiles gather in the tail. Among tiles of equal visibility, a higher Huase comes first,
		// and within one Huase a lower PaiVal comes first.
		int len = AllPai[playerIndex].Count - 1;
		if(len > 0){
			//0-1：如果元素1<0,则交换顺序，反之则不变
			for(int i = 0 ; i < len;i++){
				//每次比较TLN次
				//0 - 13  ->如果13号元素 < 12号对象 那么交换他们的顺序,
				for( int j = len ;j > i ; j--){
					if(AllPai[playerIndex][j].Visible != AllPai[playerIndex][j-1].Visible){
						if(AllPai[playerIndex][j-1].Visible){
							Majiang tmp = AllPai[playerIndex][j];
							AllPai[playerIndex][j] = AllPai[playerIndex][j-1];
							AllPai[playerIndex][j-1] = tmp;
						}
					}
					else
						if(AllPai[playerIndex][j].Huase == AllPai[playerIndex][j-1].Huase){
							if(AllPai[playerIndex][j].PaiVal < AllPai[playerIndex][j-1].PaiVal){
								Majiang tmp = AllPai[playerIndex][j];
								AllPai[playerIndex][j] = AllPai[playerIndex][j-1];
								AllPai[playerIndex][j-1] = tmp;
							}
						}
						else
							if(cmpHuase(AllPai[playerIndex][j].Huase,AllPai[playerIndex][j-1].Huase)){
								Majiang tmp = AllPai[playerIndex][j];
								AllPai[playerIndex][j] = AllPai[playerIndex][j-1];
								AllPai[playerIndex][j-1] = tmp;
							}
				}
			}
		}
	}
	bool cmpHuase(byte h1, byte h2){
		return h1 > h2;
	}
	public void PlayerHuAni(byte playerIndex, byte pai){
		// When a discarded tile exists, the win came from it, and slot 0 is shown flying from that
		// tile back to its slot. Otherwise the win is self-drawn, and only other seats have slot
		// 0's value written.
		if(PaiArr.CurrDachuPai != null){
			isZimo = false;
			SoundHelper.Self.PlaySound("effDianpao");
			EffectHelper.Self.ShowEffect(EffectNameIndex.Fangpao, PaiArr.CurrDachuPai.transform, 0.5f);
			AllPai[playerIndex][0].MoveTo(null, PaiArr.CurrDachuPai.transform);
			AllPai[playerIndex][0].Visible = true;
			AllPai[playerIndex][0].PaiVal = pai;
			AllPai[playerIndex][0].MoveBack(allPaiPos[0], 0.5f);

			AllPai[playerIndex][0].PlayAni(MjAni.mjDaopai, true);
		}else{
			isZimo = true;
			if(playerIndex != (byte)SeatIndex.MINE)
				AllPai[playerIndex][0].PaiVal = pai;	
			AllPai[playerIndex][0].PlayAni(MjAni.mjDaopai, true);
			SoundHelper.Self.PlaySound("effHu");
			EffectHelper.Self.ShowEffect(EffectNameIndex.Zimo, AllPai[playerIndex][0].transform, 5);
		}
		// Afterwards own tiles ignore clicks, and the visible ones switch to 3D.
		OpenEvents(false);
		To3D();
	}

	void To3D(){
		foreach (var item in AllPai[0]) {
			if(item.Visible){
				item.To3D = true;
			}
		}
	}

	public void SetLeftPai(List<byte>[] PlayerHandpai, byte[] lastpai){
		for (int p = 1; p < 4; p++) {
			int pos = 0;
			// Slot 0 is not filled here, so for a self-drawn winner one copy of huPai is dropped
			// first. List.Remove changes the caller's list and removes only the first match.
			if(winIndex == p && huPai > 0 && isZimo)
			{
				PlayerHandpai[p].Remove(huPai);
			}
			for (int i = 1; i < cnPaiNum; i++) {
				// Visible slots 1-13 take list values in order until the list runs out. Any slots
				// left over keep their old values.
				if(AllPai[p][i].Visible && pos < PlayerHandpai[p].Count){
					AllPai[p][i].PaiVal = PlayerHandpai[p][pos++];
				}
			}
		}
		winIndex = -1;
		huPai = 0;
	}
	public Majiang GetLookAtPai(){
		for (byte i = 0; i < 4; i++) {
			// Uses the first seat in index order marked in HaveHupai, and returns null when no
			// seat has won.
			if(GameRun.Self.currDeskData.HaveHupai[i]){
				if(i == (byte)SeatIndex.MINE){
					return AllPai[i][4];
				}else if(i == (byte)SeatIndex.RIGHT){
					return AllPai[i][6];
				}else if(i == (byte)SeatIndex.OPPOSITE){
					return AllPai[i][4];
				}
				return AllPai[i][7];
			}
		}
		return null;
	}
	public void PlayDaoPaiAnim(int ret){
		// ret 1 lays down the winners' slots 1-13, ret 2 those of the other seats, and ret 3 every
		// slot after own tiles go 3D. Any other value only plays the sound.
		if(ret == 1){
            for (byte j = 0; j < 4; j++)
            {
                if (GameRun.Self.currDeskData.HaveHupai[j])
                {
                    for (int i = 1; i < cnPaiNum; i++)
                    {
                        if(AllPai[j][i].Visible)
				            AllPai[j][i].PlayAni(MjAni.mjDaopai, true);
                    }
                }

            }
		}else if(ret == 2){
            for (byte j = 0; j < 4; j++)
            {
                if (GameRun.Self.currDeskData.HaveHupai[j] == false)
                {
                    for (int i = 1; i < cnPaiNum; i++)
                    {
                        if (AllPai[j][i].Visible)
                            AllPai[j][i].PlayAni(MjAni.mjDaopai, true);
                    }
                }

            }
		}else if(ret == 3){
			To3D();
			for (byte j = 0; j < 4; j++) {
				for (int i = 0; i < cnPaiNum; i++) {
					if(AllPai[j][i].Visible)
						AllPai[j][i].PlayAni(MjAni.mjDaopai, true);
				}
			}
		}
		StartCoroutine(PlaydaopaiSound());
	}
	public void ShowOper(byte playerIndex, byte val, bool zimo){
		// Only when slot 0 is empty: the sound plays and the value is stored while the slot stays
		// hidden. Otherwise nothing happens.
		if(AllPai[playerIndex][0].Visible == false){
			SoundHelper.Self.PlaySound("gangpai");
			AllPai[playerIndex][0].PaiVal = val;
			return;
		}
	}
	
	IEnumerator PlaydaopaiSound(){
		yield return new WaitForSeconds(0.1f);
		SoundHelper.Self.PlaySound("daopai");
	}
	public void ReConncet(byte[] hands, List<byte> mypai, byte[] hupai, byte[] dianpao){
		// Keeps the reported counts, because hands is changed below for seats 1-3.
		byte[] bak = new byte[4];
		for (byte j = 0; j < 4; j++) {
			bak[j] = hands[j];
		}
		for (byte j = 1; j < 4; j++) {
			bool addflg = false;
			// A count with remainder 2 includes a drawn tile, which is shown in slot 0 after
			// sorting. Any other count is raised by one in the caller's array, so 13 becomes 14
			// and shows slots 1-13. A count of 11 shows slots 1-10 plus slot 0.
			if(hands[j] % 3 == 2){
				addflg = true;
			}else{
				++hands[j];
			}
			byte count = 0;
			for (byte i = 1; i < hands[j]; i++) {
				count++;
				AllPai[j][i].Visible = true;
			}
			SortHandsPai(j, false);	
			if(addflg)
			{
				count++;
				AllPai[j][0].Visible = true;
				addflg = false;
			}
			byte n = 0;
			foreach (var item in AllPai[j]) {
				if(item.Visible)
					n++;
			}
			// If slots left visible from earlier make the total differ from the reported count,
			// the seat is reset to exactly that many tiles and sorted again.
			if(n != bak[j]){
				foreach (var item in AllPai[j]) {
					if(item.Visible)
						item.Visible = false;
				}
				for (byte i = 0; i < bak[j]; i++) {
					AllPai[j][i].Visible = true;
				}
				SortHandsPai(j, false);
			}
		}
		// Own values fill the slots from 0 in order. Slots past mypai.Count keep their current
		// value and visibility.
		for (int i = 0; i < mypai.Count; i++) {
			AllPai[0][i].PaiVal = mypai[i];
			AllPai[0][i].To2D = true;
		}
		SortHandsPai(0, false);
		// When hupai[0] is nonzero and dianpao[0] equals 4, one visible own tile with that value
		// is hidden and the hand is sorted again.
		if(hupai[0] > 0 && dianpao[0] == 4)
		{
			foreach(Majiang mj in AllPai[0]) {
				if(mj.Visible && mj.PaiVal == hupai[0])
				{
					mj.Visible = false;
					break;
				}
				
			}
			SortHandsPai(0, false);
		}
		// Turns on events for all own tiles, hidden ones included, unlike OpenEvents.
		ReConncetEnable();
	}

	void ReConncetEnable(){
		foreach (var item in AllPai[0]) {
			item.EventsEnable = true;
		}
	}
	public void AnGangTanpai(int playerIndex){
	}
}
