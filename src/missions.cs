/*
 * Supplies mission titles and decides whether one mission's condition is met. GetTitles fills a
 * 34-slot title array. CheckMission loads the saved "missionsCompleted" array and then picks a
 * test by mission number. Run stats and saved totals are compared with thresholds, and power use
 * is read from allPowers. Upgrade and purchase missions only look at their own saved slot.
 */
using UnityEngine;

public class missions : MonoBehaviour {
	string[] missionsTitles;
	private int[] missionsCompleted;
	/// <summary>
	/// Missions are numbered 0 to 32, and the arrays use totalMissions+1 = 34 slots.
	/// </summary>
	private int totalMissions = 33; //el ultimo es solo para el count

	// Use this for initialization
	void Awake () {
	}
	
	public string[] GetTitles(){
		// Only language 0 fills titles; for any other value all 34 entries stay null.
		missionsTitles = new string[totalMissions+1];
		
		int language = PlayerPrefs.GetInt("language");
		if (language == 0){
			missionsTitles[0] = "Róbale $25 al pueblo sin perder";
			missionsTitles[1] = "Kamporiza a 10 personas  (¡Dales dinero!)";
			missionsTitles[2] = "'Suicida' a 5 Super Nis Man";
			missionsTitles[3] = "Acumula $200 en tu caja fuerte. ¡Éxtasis!";
			missionsTitles[4] = "Kamporiza a 25 personas ";
			missionsTitles[5] = "Utiliza el poder JUSTICIA LENTA";
			missionsTitles[6] = "Róbale $50 al pueblo sin perder";
			missionsTitles[7] = "Acumula 100 Kamporistas";
			missionsTitles[8] = "Sube el nivel del poder JUSTICIA LENTA";
			missionsTitles[9] = "Acumula $500 en tu caja fuerte";
			missionsTitles[10] = "'Suicida' a 15 Super Nis Man";
			missionsTitles[11] = "Utiliza el poder FANTASMA NESTOR";
			missionsTitles[12] = "Sube de nivel el poder FANTASMA NESTOR";
			missionsTitles[13] = "Utiliza el poder PINGÜINO VOLADOR";
			missionsTitles[14] = "Sube de nivel el poder PINGÜINO VOLADOR";
			missionsTitles[15] = "Acumula $1000 en tu caja fuerte";
			missionsTitles[16] = "Kamporiza a 50 personas";
			missionsTitles[17] = "Utiliza el poder MILITONTO D'ELIRA";
			missionsTitles[18] = "Sube de nivel el poder MILITONTO D'ELIRA";
			missionsTitles[19] = "Acumula 400 Kamporistas";
			missionsTitles[20] = "'Suicida' a 25 Super Nis Man";
			missionsTitles[21] = "Acumula $3000 en tu caja fuerte. ¡Super éxtasis!";
			missionsTitles[22] = "Sube al máximo el poder JUSTICIA LENTA";
			missionsTitles[23] = "Sube al máximo el poder FANTASMA NESTOR";
			missionsTitles[24] = "Sube al máximo el poder PINGÜINO VOLADOR";
			missionsTitles[25] = "Acumula 1000 Kamporistas";
			missionsTitles[26] = "Sube al máximo el poder MILITONTO D'ELIRA";
			missionsTitles[27] = "Róbale $75 al pueblo sin perder";
			missionsTitles[28] = "Compra 3 poderes JUSTICIA LENTA";
			missionsTitles[29] = "Compra 3 poderes FANTASMA NESTOR";
			missionsTitles[30] = "Compra 3 poderes PINGÜINO VOLADOR";
			missionsTitles[31] = "Compra 3 poderes MILITONTO D'ELIRA";
			missionsTitles[32] = "Utiliza todos los poderes en el mismo juego";
		}
		return missionsTitles;
	}

	/// <summary>
	/// All arguments are optional so a caller passes only the stats it has; cases 5, 11, 13, 17 and
	/// 32 index allPowers, so those need a non-null array.
	/// </summary>
	public bool CheckMission(int missionNumber = 0, int money= 0, int totalMoney=0, int bribed= 0, int totalBribed=0, int killedNis= 0, int killedLanota= 0, int[] allPowers = null){
		// Loaded first because the upgrade and purchase missions only read their own stored slot,
		// where -1, the default, means not done.
		missionsCompleted = PlayerPrefsX.GetIntArray("missionsCompleted",-1,totalMissions+1);
		//primero cargamos las misiones completadas y despues chequeamos la pedida
		switch (missionNumber){
		// Run money thresholds: mission 0 needs 25, 6 needs 50 and 27 needs 75.
		case 0:
			if (money >= 25){
				return true;
			}
			break;
		case 1:
			if (bribed >= 10){
				return true;
			}
			break;
		case 2:
			if (killedNis >= 5){
				return true;
			}
			break;
		// Saved totals: totalMoney needs 200, 500, 1000 and 3000 for missions 3, 9, 15 and 21, and
		// totalBribed needs 100, 400 and 1000 for missions 7, 19 and 25.
		case 3:
			if (totalMoney >= 200){
				return true;
			}
			break;
		case 4:
			if (bribed >= 25){
				return true;
			}
			break;
		case 5:
			// allPowers slots 0 to 3 map to missions 5, 11, 13 and 17.
			if (allPowers[0] > 0){
				return true;
			}
			break;
		case 6:
			if (money >= 50){
				return true;
			}
			break;
		case 7:
			if (totalBribed >= 100){
				return true;
			}
			break;
		case 8:
			// Any value of 0 or more passes, so a slot stored as 0 counts as done and -1 does not.
			if (missionsCompleted[8] >= 0){//si tengo alguno compro
				return true;
			}
			break;
		case 9:
			if (totalMoney >= 500){
				return true;
			}
			break;
		case 10:
			if (killedNis >= 15){
				return true;
			}
			break;
		case 11:
			if (allPowers[1] > 0){
				return true;
			}
			break;
		case 12:
			if (missionsCompleted[12] >= 0){//si tengo alguno compro
				return true;
			}
			break;
		case 13:
			if (allPowers[2] > 0){
				return true;
			}
			break;
		case 14:
			if (missionsCompleted[14] >= 0){//si tengo alguno compro
				return true;
			}
			break;
		case 15:
			if (totalMoney >= 1000){
				return true;
			}
			break;
		case 16:
			if (bribed >= 50){
				return true;
			}
			break;
		case 17:
			if (allPowers[3] > 0){
				return true;
			}
			break;
		case 18:
			if (missionsCompleted[18] >= 0){//si tengo alguno compro
				return true;
			}
			break;
		case 19:
			if (totalBribed >= 400){
				return true;
			}
			break;
		case 20:
			if (killedNis >= 25){
				return true;
			}
			break;
		case 21:
			if (totalMoney >= 3000){
				return true;
			}
			break;
		case 22:
			if (missionsCompleted[22] >= 0){//si tengo alguno compro
				return true;
			}
			break;
		case 23:
			if (missionsCompleted[23] >= 0){//si tengo alguno compro
				return true;
			}
			break;
		case 24:
			if (missionsCompleted[24] >= 0){//si tengo alguno compro
				return true;
			}
			break;
		case 25:
			if (totalBribed >= 1000){
				return true;
			}
			break;
		case 26:
			if (missionsCompleted[26] >= 0){//si tengo alguno compro
				return true;
			}
			break;
		case 27:
			if (money >= 75){
				return true;
			}
			break;
		case 28:
			if (missionsCompleted[28] >= 0){//si tengo alguno compro
				return true;
			}
			break;
		case 29:
			if (missionsCompleted[29] >= 0){//si tengo alguno compro
				return true;
			}
			break;
		case 30:
			if (missionsCompleted[30] >= 0){//si tengo alguno compro
				return true;
			}
			break;
		case 31:
			if (missionsCompleted[31] >= 0){//si tengo alguno compro
				return true;
			}
			break;
		case 32:
			int usedPowers = 0;
			// Only slots 0 to 3 are counted: {2,0,1,3} gives 3 and fails, while four values above
			// 0 give 4 and pass.
			for (int i=0; i<4; i++){//el ultimo no lo chequea porque es el poder sorpresa
				if (allPowers[i] > 0){
					usedPowers ++;
				}
			}
			if (usedPowers == 4){//chequeamos que todos los poderes se hayan utilizado
				return true;
			}
			break;
		// Numbers outside 0 to 32, such as 33, are never complete.
		default:
			return false;
		}
		// Reached when a case's condition fails and it breaks out.
		return false;
	}
}
