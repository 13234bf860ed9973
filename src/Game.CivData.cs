/*
 * Fills the static Game.civData table with CivObj records and later swaps each record's display
 * name for the active language. SetupCivData builds a fresh dictionary in three groups: "Stat"
 * rating categories first, then twelve "Offense" roster slots and twelve "Defense" roster slots.
 * Positions refer to stats by id string through their six-entry stats arrays, and defense slots
 * refer to offense slots by id through offensiveCovers, so the string ids are the only links
 * between records. LocalizeCivData must run after SetupCivData because it edits the records in
 * place. Calling SetupCivData again replaces every record and brings the English names back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public partial class Game : MonoBehaviour {

	public virtual void SetupCivData() {
		// A new dictionary replaces the old one, so records built earlier, including names already
		// localized, are dropped. Calling this method again therefore resets every name to its
		// English form before any later LocalizeCivData call.
		Game.civData = new Dictionary<string, CivObj>();
		
		// One local is reused for every record, but each block starts with a new CivObj, so no two
		// keys share an object.
		CivObj a = null;
		// The string passed to the constructor sets the record's category. Stat records carry only
		// an id and the display names in each language.
		a = new CivObj("Stat");
		a.id = "shotpower";
		a.name = "Shot Power";
		a.nameGerman = "Schusskraft";
		a.nameSpanish = "Potencia de tiro";
		a.nameFrench = "Puissance tir";
		a.nameJapanese = "ショットパワー";
		a.nameRussian = "Сила броска";
		a.nameChinese = "射门力度";
		// Storing through the indexer means a repeated id silently replaces the earlier record
		// rather than throwing, as Add would. The last block with a given id wins.
		Game.civData[a.id] = a;
		a = new CivObj("Stat");
		a.id = "longshot";
		a.name = "Long Shot";
		a.nameGerman = "Weitschuss";
		a.nameSpanish = "Tiro lejano";
		a.nameFrench = "Tir lointain";
		a.nameJapanese = "ロングショット";
		a.nameRussian = "Длинный бросок";
		a.nameChinese = "远射";
		Game.civData[a.id] = a;
		a = new CivObj("Stat");
		a.id = "shotaccuracy";
		a.name = "Shot Accuracy";
		a.nameGerman = "Schussgenauigkeit";
		a.nameSpanish = "Precisión de tiro";
		a.nameFrench = "Précision tir";
		a.nameJapanese = "ショット精度";
		a.nameRussian = "Точность броска";
		a.nameChinese = "射门准确性";
		Game.civData[a.id] = a;
		a = new CivObj("Stat");
		a.id = "deking";
		a.name = "Deke";
		a.nameGerman = "Deke";
		a.nameSpanish = "Amago";
		a.nameFrench = "Feinte";
		a.nameJapanese = "フェイント";
		a.nameRussian = "Финт";
		a.nameChinese = "佯攻";
		Game.civData[a.id] = a;
		a = new CivObj("Stat");
		a.id = "shortpass";
		a.name = "Short Passing";
		a.nameGerman = "Kurzer Pass";
		a.nameSpanish = "Pase corto";
		a.nameFrench = "Passe courte";
		a.nameJapanese = "ショートパス";
		a.nameRussian = "Короткий пас";
		a.nameChinese = "短传";
		Game.civData[a.id] = a;
		a = new CivObj("Stat");
		a.id = "longpass";
		a.name = "Long Passing";
		a.nameGerman = "Lange Pässe";
		a.nameSpanish = "Pase largo";
		a.nameFrench = "Longue passe";
		a.nameJapanese = "ロングパス";
		a.nameRussian = "Длинный пас";
		a.nameChinese = "长传";
		Game.civData[a.id] = a;
		a = new CivObj("Stat");
		a.id = "puckcontrol";
		a.name = "Puck Control";
		a.nameGerman = "Puck Kontrolle";
		a.nameSpanish = "Control del puck";
		a.nameFrench = "Contrôle rondelle";
		a.nameJapanese = "パックコントロール";
		a.nameRussian = "Владение шайбой";
		a.nameChinese = "控球";
		Game.civData[a.id] = a;
		a = new CivObj("Stat");
		a.id = "skating";
		a.name = "Skating";
		a.nameGerman = "Schlittschuhlaufen";
		a.nameSpanish = "Patinaje";
		a.nameFrench = "Patinage";
		a.nameJapanese = "スケーティング";
		a.nameRussian = "Катание";
		a.nameChinese = "滑行";
		Game.civData[a.id] = a;
		a = new CivObj("Stat");
		a.id = "hands";
		a.name = "Stick Control";
		a.nameGerman = "Fangen";
		a.nameSpanish = "Recepción";
		a.nameFrench = "Réceptions";
		a.nameJapanese = "ボールキャッチ";
		a.nameRussian = "Прием мяча";
		a.nameChinese = "抢断";
		Game.civData[a.id] = a;
		a = new CivObj("Stat");
		a.id = "aggression";
		a.name = "Aggression";
		a.nameGerman = "Aggressivität";
		a.nameSpanish = "Agresividad";
		a.nameFrench = "Engagement";
		a.nameJapanese = "積極性";
		a.nameRussian = "Напор";
		a.nameChinese = "积极性";
		Game.civData[a.id] = a;
		a = new CivObj("Stat");
		a.id = "bodychecking";
		a.name = "Body Check";
		a.nameGerman = "Bodycheck";
		a.nameSpanish = "Checking con cuerpo";
		a.nameFrench = "Mise en échec corporelle";
		a.nameJapanese = "ボディチェック";
		a.nameRussian = "Силовые приемы";
		a.nameChinese = "身体阻截";
		Game.civData[a.id] = a;
		a = new CivObj("Stat");
		a.id = "stickchecking";
		a.name = "Stick Check";
		a.nameGerman = "Stockcheck";
		a.nameSpanish = "Checking con palo";
		a.nameFrench = "Mise en échec avec le bâton";
		a.nameJapanese = "スティックチェック";
		a.nameRussian = "Отбор клюшкой";
		a.nameChinese = "球杆阻截";
		Game.civData[a.id] = a;
		a = new CivObj("Stat");
		a.id = "shotblocking";
		a.name = "Shot Block";
		a.nameGerman = "Shotblock";
		a.nameSpanish = "Tapón";
		a.nameFrench = "Contre";
		a.nameJapanese = "ブロックショット";
		a.nameRussian = "Блок-шот";
		a.nameChinese = "盖帽";
		Game.civData[a.id] = a;
		a = new CivObj("Stat");
		// Among the positions below, only the two center slots on offense, "kicker" and
		// "fullback", list this stat.
		a.id = "faceoffs";
		a.name = "Faceoff";
		a.nameGerman = "Bully";
		a.nameSpanish = "Duelos";
		a.nameFrench = "Mise au jeu";
		a.nameJapanese = "フェイスオフ";
		a.nameRussian = "Вбрасывание";
		a.nameChinese = "争球";
		Game.civData[a.id] = a;
		a = new CivObj("Stat");
		a.id = "fighting";
		a.name = "Fight";
		a.nameGerman = "Kampf";
		a.nameSpanish = "Lucha";
		a.nameFrench = "Bagarre";
		a.nameJapanese = "乱闘";
		a.nameRussian = "Кулачный бой";
		a.nameChinese = "打架";
		Game.civData[a.id] = a;
		a = new CivObj("Stat");
		a.id = "positioning";
		a.name = "Positioning";
		a.nameGerman = "Stellungssp.";
		a.nameSpanish = "Colocación";
		a.nameFrench = "Placement";
		a.nameJapanese = "ポジション";
		a.nameRussian = "Позиция";
		a.nameChinese = "走位能力";
		Game.civData[a.id] = a;
		a = new CivObj("Stat");
		// Only the two goaltender slots on defense, "widecornerback" and "leftoutsidelinebacker",
		// list this stat.
		a.id = "diving";
		a.name = "Dive";
		a.nameGerman = "Flugpara.";
		a.nameSpanish = "Estirada";
		a.nameFrench = "Plongeon";
		a.nameJapanese = "ダイビング";
		a.nameRussian = "Нырки";
		a.nameChinese = "飞身扑救";
		Game.civData[a.id] = a;
		a = new CivObj("Stat");
		a.id = "clutch";
		a.name = "Clutch";
		a.nameGerman = "Stresskompetenz";
		a.nameSpanish = "Juego bajo presión";
		a.nameFrench = "Courage";
		a.nameJapanese = "プレッシャー耐性";
		a.nameRussian = "Стрессоустойчивость";
		a.nameChinese = "韧性";
		Game.civData[a.id] = a;
		a = new CivObj("Stat");
		a.id = "stamina";
		a.name = "Stamina";
		a.nameGerman = "Ausdauer";
		a.nameSpanish = "Energía";
		a.nameFrench = "Endurance";
		a.nameJapanese = "スタミナ";
		a.nameRussian = "Выносливость";
		a.nameChinese = "体能";
		Game.civData[a.id] = a;
		a = new CivObj("Stat");
		a.id = "awareness";
		a.name = "Awareness";
		a.nameGerman = "Scharfsinn";
		a.nameSpanish = "Atención";
		a.nameFrench = "Lucidité";
		a.nameJapanese = "頭脳";
		a.nameRussian = "Смекалка";
		a.nameChinese = "意识";
		Game.civData[a.id] = a;
		a = new CivObj("Stat");
		a.id = "speed";
		a.name = "Speed";
		a.nameGerman = "Geschwindigkeit";
		a.nameSpanish = "Velocidad";
		a.nameFrench = "Vitesse";
		a.nameJapanese = "スピード";
		a.nameRussian = "Скорость";
		a.nameChinese = "速度";
		Game.civData[a.id] = a;
		a = new CivObj("Stat");
		a.id = "agility";
		a.name = "Agility";
		a.nameGerman = "Beweglichkeit";
		a.nameSpanish = "Agilidad";
		a.nameFrench = "Agilité";
		a.nameJapanese = "敏捷性";
		a.nameRussian = "Ловкость";
		a.nameChinese = "灵活性";
		Game.civData[a.id] = a;
		a = new CivObj("Stat");
		a.id = "strength";
		a.name = "Strength";
		a.nameGerman = "Stärke";
		a.nameSpanish = "Fuerza";
		a.nameFrench = "Force";
		a.nameJapanese = "強度";
		a.nameRussian = "Сила";
		a.nameChinese = "力度";
		Game.civData[a.id] = a;
		a = new CivObj("Stat");
		a.id = "acceleration";
		a.name = "Acceleration";
		a.nameGerman = "Beschleunigung";
		a.nameSpanish = "Aceleración";
		a.nameFrench = "Accélération";
		a.nameJapanese = "加速";
		a.nameRussian = "Ускорение";
		a.nameChinese = "加速度";
		Game.civData[a.id] = a;
		// Offense records start here, and each one sets UnlockIndex. Across the twelve offense
		// records the values 0 through 11 each appear exactly once, but not in the order the
		// records are declared. For example "slotreceiver" is sixth in the list but has index 2.
		// Any new slot needs an index that keeps this sequence intact.
		a = new CivObj("Offense");
		a.id = "kicker";
		// The id is the dictionary key that other records point at, while name is display text
		// only. The two are independent, so renaming the display text leaves every lookup
		// unchanged.
		a.UnlockIndex = 0;
		a.name = "Center";
		a.nameGerman = "Mittelstürmer";
		a.nameSpanish = "Centro";
		a.nameFrench = "Centre";
		a.nameJapanese = "センター";
		a.nameRussian = "Центральный";
		a.nameChinese = "中锋";
		a.abbreviation = "C";
		// Both ranges are two-element arrays with the lower bound first. Every position keeps that
		// order, and the same pairs repeat per role, e.g. {150, 250} for centers and {170, 270}
		// for defensemen.
		a.weightRange = new int[]{150, 250};
		a.heightRange = new int[]{66, 79};
		// Only this record and "middlelinebacker" on the defense side set signed. Every other
		// position keeps the CivObj default.
		a.signed = true;
		// Each position lists exactly six stats, built from ids that match Stat records registered
		// above. A misspelled id here would not match any Stat key.
		a.stats = new Stat[]{new Stat("shotpower"), new Stat("shotaccuracy"), new Stat("faceoffs"), new Stat("shortpass"), new Stat("deking"), new Stat("clutch")};
		// Loc.L runs once, while this method executes, so the suffix holds the text for whatever
		// language is active at setup. LocalizeCivData only rewrites name, so a later language
		// change leaves this suffix as it was until SetupCivData runs again.
		a.suffix = Loc.L("PTS");
		// This is the only record that sets initOwned, and the only one that sets subType or
		// effectText.
		a.initOwned = 1;
		a.subType = "specialTeams";
		// KickerTapPointsText is assigned as a method reference bound to this Game instance, not
		// called here. It is invoked whenever the record's effectText is used.
		a.effectText = KickerTapPointsText;
		Game.civData[a.id] = a;
		a = new CivObj("Offense");
		// This record sets no costScale, as is also true of "kicker", "offenserighttackle",
		// "offenserightguard", "center", "offenseleftguard" and "offenselefttackle". Those keep
		// the CivObj default, while the others here use 5 or 25.
		a.id = "quarterback";
		a.UnlockIndex = 1;
		a.name = "Left Winger";
		a.nameGerman = "Linker Außenstürmer";
		a.nameSpanish = "Extremo izquierdo";
		a.nameFrench = "Ailier gauche";
		a.nameJapanese = "左ウイング";
		a.nameRussian = "Левый нападающий";
		a.nameChinese = "左前锋";
		a.abbreviation = "LW";
		a.weightRange = new int[]{150, 260};
		a.heightRange = new int[]{66, 79};
		a.stats = new Stat[]{new Stat("shotpower"), new Stat("shotaccuracy"), new Stat("skating"), new Stat("longpass"), new Stat("shortpass"), new Stat("deking")};
		Game.civData[a.id] = a;
		a = new CivObj("Offense");
		a.id = "runningback";
		a.UnlockIndex = 4;
		a.name = "Right Winger";
		a.nameGerman = "Rechter Außenstürmer";
		a.nameSpanish = "Extremo derecho";
		a.nameFrench = "Ailier droit";
		a.nameJapanese = "右ウイング";
		a.nameRussian = "Правый нападающий";
		a.nameChinese = "右前锋";
		a.abbreviation = "RW";
		a.weightRange = new int[]{150, 260};
		a.heightRange = new int[]{66, 79};
		a.stats = new Stat[]{new Stat("shotpower"), new Stat("shotaccuracy"), new Stat("skating"), new Stat("longpass"), new Stat("shortpass"), new Stat("deking")};
		// Within the offense records, this one alone scales cost by 5. "widereceiver", "tightend",
		// "slotreceiver" and "fullback" use 25.
		a.costScale = 5f;
		Game.civData[a.id] = a;
		a = new CivObj("Offense");
		a.id = "widereceiver";
		a.UnlockIndex = 5;
		a.name = "Left Defenseman";
		a.nameGerman = "Linker Verteidiger";
		a.nameSpanish = "Defensa izquierdo";
		a.nameFrench = "Défenseur gauche";
		a.nameJapanese = "左ディフェンスマン";
		a.nameRussian = "Левый защитник";
		a.nameChinese = "左后卫";
		a.abbreviation = "LD";
		a.weightRange = new int[]{170, 270};
		a.heightRange = new int[]{74, 81};
		a.stats = new Stat[]{new Stat("longshot"), new Stat("shortpass"), new Stat("longpass"), new Stat("skating"), new Stat("puckcontrol"), new Stat("hands")};
		a.costScale = 25f;
		Game.civData[a.id] = a;
		a = new CivObj("Offense");
		a.id = "tightend";
		a.UnlockIndex = 3;
		a.name = "Right Defenseman";
		a.nameGerman = "Rechter Verteidiger";
		a.nameSpanish = "Defensa derecho";
		a.nameFrench = "Défenseur droit";
		a.nameJapanese = "右ディフェンスマン";
		a.nameRussian = "Правый защитник";
		a.nameChinese = "右后卫";
		a.abbreviation = "RD";
		a.weightRange = new int[]{170, 270};
		a.heightRange = new int[]{74, 81};
		a.stats = new Stat[]{new Stat("longshot"), new Stat("shortpass"), new Stat("longpass"), new Stat("skating"), new Stat("puckcontrol"), new Stat("hands")};
		a.costScale = 25f;
		Game.civData[a.id] = a;
		a = new CivObj("Offense");
		// Declared sixth but unlocked third, with UnlockIndex 2. Unlock order comes from
		// UnlockIndex, not from the order of insertion.
		a.id = "slotreceiver";
		a.UnlockIndex = 2;
		a.name = "Goaltender";
		a.nameGerman = "Torwart";
		a.nameSpanish = "Portero";
		a.nameFrench = "Gardien";
		a.nameJapanese = "ゴールキーパー";
		a.nameRussian = "Вратарь";
		a.nameChinese = "守门员";
		a.abbreviation = "G";
		a.weightRange = new int[]{160, 230};
		a.heightRange = new int[]{63, 79};
		// The goaltender's offense stats mix passing and puck-handling ids with clutch and
		// longshot. The defense goaltender records list a separate set of six.
		a.stats = new Stat[]{new Stat("longpass"), new Stat("shortpass"), new Stat("puckcontrol"), new Stat("hands"), new Stat("clutch"), new Stat("longshot")};
		a.costScale = 25f;
		Game.civData[a.id] = a;
		a = new CivObj("Offense");
		a.id = "fullback";
		a.UnlockIndex = 6;
		// This backup slot copies the center's ranges and stats exactly but sets costScale 25 and
		// UnlockIndex 6, whereas the starting center is owned from the start with initOwned 1.
		a.name = "Backup Center";
		a.nameGerman = "Ersatzspieler Mittelfeld";
		a.nameSpanish = "Suplente de centro";
		a.nameFrench = "Centre réserviste";
		a.nameJapanese = "控えセンター";
		a.nameRussian = "Запасной центральный";
		a.nameChinese = "候补中锋";
		a.abbreviation = "C2";
		a.weightRange = new int[]{150, 250};
		a.heightRange = new int[]{66, 79};
		a.stats = new Stat[]{new Stat("shotpower"), new Stat("shotaccuracy"), new Stat("faceoffs"), new Stat("shortpass"), new Stat("deking"), new Stat("clutch")};
		a.costScale = 25f;
		Game.civData[a.id] = a;
		a = new CivObj("Offense");
		a.id = "offenserighttackle";
		a.UnlockIndex = 7;
		a.name = "Backup Left Winger";
		a.nameGerman = "Ersatzspieler Linker Angr.";
		a.nameSpanish = "Suplente de extremo izq.";
		a.nameFrench = "Ailier gauche réserviste";
		a.nameJapanese = "控え左ウイング";
		a.nameRussian = "Запасной левый нападающий";
		a.nameChinese = "候补左前锋";
		a.abbreviation = "LW2";
		a.weightRange = new int[]{150, 260};
		a.heightRange = new int[]{66, 79};
		a.stats = new Stat[]{new Stat("shotpower"), new Stat("shotaccuracy"), new Stat("skating"), new Stat("longpass"), new Stat("shortpass"), new Stat("deking")};
		Game.civData[a.id] = a;
		a = new CivObj("Offense");
		a.id = "offenserightguard";
		a.UnlockIndex = 10;
		a.name = "Backup Right Winger";
		a.nameGerman = "Ersatzspieler Rechter Angr";
		a.nameSpanish = "Suplente de extremo der.";
		a.nameFrench = "Ailier droit réserviste";
		a.nameJapanese = "控え右ウイング";
		a.nameRussian = "Запасной правый нападающий";
		a.nameChinese = "候补右前锋";
		a.abbreviation = "RW2";
		a.weightRange = new int[]{150, 260};
		a.heightRange = new int[]{66, 79};
		a.stats = new Stat[]{new Stat("shotpower"), new Stat("shotaccuracy"), new Stat("skating"), new Stat("longpass"), new Stat("shortpass"), new Stat("deking")};
		Game.civData[a.id] = a;
		a = new CivObj("Offense");
		a.id = "center";
		a.UnlockIndex = 11;
		a.name = "Backup Left Defenseman";
		a.nameGerman = "Ersatz. Linker Verteidiger";
		a.nameSpanish = "Suplente de defensa izq.";
		a.nameFrench = "Défenseur gauche réserv.";
		a.nameJapanese = "控え左ディフェンスマン";
		a.nameRussian = "Запасной левый защитник";
		a.nameChinese = "候补左后卫";
		a.abbreviation = "LD2";
		a.weightRange = new int[]{170, 270};
		a.heightRange = new int[]{74, 81};
		a.stats = new Stat[]{new Stat("longshot"), new Stat("shortpass"), new Stat("longpass"), new Stat("skating"), new Stat("puckcontrol"), new Stat("hands")};
		Game.civData[a.id] = a;
		a = new CivObj("Offense");
		a.id = "offenseleftguard";
		a.UnlockIndex = 9;
		a.name = "Backup Right Defenseman";
		a.nameGerman = "Ersatz. Rechter Verteid.";
		a.nameSpanish = "Suplente de defensa der.";
		a.nameFrench = "Défenseur droit réserv.";
		a.nameJapanese = "控え右ディフェンスマン";
		a.nameRussian = "Запасной правый защитник";
		a.nameChinese = "候补右后卫";
		a.abbreviation = "RD2";
		a.weightRange = new int[]{170, 270};
		a.heightRange = new int[]{74, 81};
		a.stats = new Stat[]{new Stat("longshot"), new Stat("shortpass"), new Stat("longpass"), new Stat("skating"), new Stat("puckcontrol"), new Stat("hands")};
		Game.civData[a.id] = a;
		a = new CivObj("Offense");
		a.id = "offenselefttackle";
		a.UnlockIndex = 8;
		a.name = "Backup Goaltender";
		a.nameGerman = "Ersatz Torwart";
		a.nameSpanish = "Suplente de portero";
		a.nameFrench = "Gardien réserviste";
		a.nameJapanese = "控えゴールキーパー";
		a.nameRussian = "Запасной вратарь";
		a.nameChinese = "候补守门员";
		a.abbreviation = "G2";
		a.weightRange = new int[]{160, 230};
		a.heightRange = new int[]{63, 79};
		a.stats = new Stat[]{new Stat("longpass"), new Stat("shortpass"), new Stat("puckcontrol"), new Stat("hands"), new Stat("clutch"), new Stat("longshot")};
		Game.civData[a.id] = a;
		// Defense records start here. None of them sets UnlockIndex, costScale or initOwned, so
		// those fields keep the CivObj defaults.
		a = new CivObj("Defense");
		a.id = "widecornerback";
		a.name = "Goaltender";
		a.nameGerman = "Torwart";
		a.nameSpanish = "Portero";
		a.nameFrench = "Gardien";
		a.nameJapanese = "ゴールキーパー";
		a.nameRussian = "Вратарь";
		a.nameChinese = "守门员";
		a.abbreviation = "G";
		a.weightRange = new int[]{160, 230};
		a.heightRange = new int[]{63, 79};
		a.stats = new Stat[]{new Stat("shotblocking"), new Stat("positioning"), new Stat("diving"), new Stat("awareness"), new Stat("aggression"), new Stat("agility")};
		// offensiveCovers names offense records by their id keys, not by display names. This is
		// the only defense record that lists two ids; every other one lists one. Each id used
		// across the defense group matches an offense key declared above, and none lists "kicker".
		// Renaming an offense id means updating these strings too.
		a.offensiveCovers = new string[]{"quarterback", "runningback"};
		Game.civData[a.id] = a;
		a = new CivObj("Defense");
		a.id = "slotcornerback";
		a.name = "Right Defenseman";
		a.nameGerman = "Rechter Verteidiger";
		a.nameSpanish = "Defensa derecho";
		a.nameFrench = "Défenseur droit";
		a.nameJapanese = "右ディフェンスマン";
		a.nameRussian = "Правый защитник";
		a.nameChinese = "右后卫";
		a.abbreviation = "RD";
		a.weightRange = new int[]{170, 270};
		a.heightRange = new int[]{74, 81};
		// Both right and left defenseman slots on defense, plus their two backups, share this same
		// six-stat list. Adding a stat to one role means repeating it in four places.
		a.stats = new Stat[]{new Stat("aggression"), new Stat("bodychecking"), new Stat("fighting"), new Stat("shotblocking"), new Stat("strength"), new Stat("positioning")};
		a.offensiveCovers = new string[]{"quarterback"};
		Game.civData[a.id] = a;
		a = new CivObj("Defense");
		a.id = "strongsafety";
		a.name = "Left Defenseman";
		a.nameGerman = "Linker Verteidiger";
		a.nameSpanish = "Defensa izquierdo";
		a.nameFrench = "Défenseur gauche";
		a.nameJapanese = "左ディフェンスマン";
		a.nameRussian = "Левый защитник";
		a.nameChinese = "左后卫";
		a.abbreviation = "LD";
		a.weightRange = new int[]{170, 270};
		a.heightRange = new int[]{74, 81};
		a.stats = new Stat[]{new Stat("aggression"), new Stat("bodychecking"), new Stat("fighting"), new Stat("shotblocking"), new Stat("strength"), new Stat("positioning")};
		a.offensiveCovers = new string[]{"runningback"};
		Game.civData[a.id] = a;
		a = new CivObj("Defense");
		a.id = "freesafety";
		a.name = "Right Winger";
		a.nameGerman = "Rechter Außenstürmer";
		a.nameSpanish = "Extremo derecho";
		a.nameFrench = "Ailier droit";
		a.nameJapanese = "右ウイング";
		a.nameRussian = "Правый нападающий";
		a.nameChinese = "右前锋";
		a.abbreviation = "RW";
		a.weightRange = new int[]{150, 260};
		a.heightRange = new int[]{66, 79};
		// The four winger slots on defense, "freesafety", "rightoutsidelinebacker",
		// "defenselefttackle" and "defenseleftend", all use this identical stat list.
		a.stats = new Stat[]{new Stat("acceleration"), new Stat("agility"), new Stat("stickchecking"), new Stat("fighting"), new Stat("awareness"), new Stat("stamina")};
		a.offensiveCovers = new string[]{"widereceiver"};
		Game.civData[a.id] = a;
		a = new CivObj("Defense");
		a.id = "rightoutsidelinebacker";
		a.name = "Left Winger";
		a.nameGerman = "Linker Außenstürmer";
		a.nameSpanish = "Extremo izquierdo";
		a.nameFrench = "Ailier gauche";
		a.nameJapanese = "左ウイング";
		a.nameRussian = "Левый нападающий";
		a.nameChinese = "左前锋";
		a.abbreviation = "LW";
		a.weightRange = new int[]{150, 260};
		a.heightRange = new int[]{66, 79};
		a.stats = new Stat[]{new Stat("acceleration"), new Stat("agility"), new Stat("stickchecking"), new Stat("fighting"), new Stat("awareness"), new Stat("stamina")};
		a.offensiveCovers = new string[]{"tightend"};
		Game.civData[a.id] = a;
		a = new CivObj("Defense");
		a.id = "middlelinebacker";
		a.name = "Center";
		a.nameGerman = "Mittelstürmer";
		a.nameSpanish = "Centro";
		a.nameFrench = "Centre";
		a.nameJapanese = "センター";
		a.nameRussian = "Центральный";
		a.nameChinese = "中锋";
		a.abbreviation = "C";
		a.weightRange = new int[]{150, 250};
		a.heightRange = new int[]{66, 79};
		// This is the second and last record that sets signed to true, matching the "kicker"
		// record on offense.
		a.signed = true;
		// Only the two center slots on defense, "middlelinebacker" and "extra", list speed.
		a.stats = new Stat[]{new Stat("speed"), new Stat("stickchecking"), new Stat("agility"), new Stat("awareness"), new Stat("aggression"), new Stat("positioning")};
		a.offensiveCovers = new string[]{"slotreceiver"};
		Game.civData[a.id] = a;
		a = new CivObj("Defense");
		a.id = "leftoutsidelinebacker";
		a.name = "Backup Goaltender";
		a.nameGerman = "Ersatz Torwart";
		a.nameSpanish = "Suplente de portero";
		a.nameFrench = "Gardien réserviste";
		a.nameJapanese = "控えゴールキーパー";
		a.nameRussian = "Запасной вратарь";
		a.nameChinese = "候补守门员";
		a.abbreviation = "G2";
		a.weightRange = new int[]{160, 230};
		a.heightRange = new int[]{63, 79};
		a.stats = new Stat[]{new Stat("shotblocking"), new Stat("positioning"), new Stat("diving"), new Stat("awareness"), new Stat("aggression"), new Stat("agility")};
		// This backup goaltender covers "fullback", the backup center on offense. Covers link ids,
		// and the linked slots do not have to share a role.
		a.offensiveCovers = new string[]{"fullback"};
		Game.civData[a.id] = a;
		a = new CivObj("Defense");
		a.id = "defenserightend";
		a.name = "Backup Right Defenseman";
		a.nameGerman = "Ersatz. Rechter Verteid.";
		a.nameSpanish = "Suplente de defensa der.";
		a.nameFrench = "Défenseur droit réserv.";
		a.nameJapanese = "控え右ディフェンスマン";
		a.nameRussian = "Запасной правый защитник";
		a.nameChinese = "候补右后卫";
		a.abbreviation = "RD2";
		a.weightRange = new int[]{170, 270};
		a.heightRange = new int[]{74, 81};
		a.stats = new Stat[]{new Stat("aggression"), new Stat("bodychecking"), new Stat("fighting"), new Stat("shotblocking"), new Stat("strength"), new Stat("positioning")};
		a.offensiveCovers = new string[]{"offenserighttackle"};
		Game.civData[a.id] = a;
		a = new CivObj("Defense");
		a.id = "defenserighttackle";
		a.name = "Backup Left Defenseman";
		a.nameGerman = "Ersatz. Linker Verteidiger";
		a.nameSpanish = "Suplente de defensa izq.";
		a.nameFrench = "Défenseur gauche réserv.";
		a.nameJapanese = "控え左ディフェンスマン";
		a.nameRussian = "Запасной левый защитник";
		a.nameChinese = "候补左后卫";
		a.abbreviation = "LD2";
		a.weightRange = new int[]{170, 270};
		a.heightRange = new int[]{74, 81};
		a.stats = new Stat[]{new Stat("aggression"), new Stat("bodychecking"), new Stat("fighting"), new Stat("shotblocking"), new Stat("strength"), new Stat("positioning")};
		a.offensiveCovers = new string[]{"offenserightguard"};
		Game.civData[a.id] = a;
		a = new CivObj("Defense");
		a.id = "defenselefttackle";
		a.name = "Backup Right Winger";
		a.nameGerman = "Ersatzspieler Rechter Angr";
		a.nameSpanish = "Suplente de extremo der.";
		a.nameFrench = "Ailier droit réserviste";
		a.nameJapanese = "控え右ウイング";
		a.nameRussian = "Запасной правый нападающий";
		a.nameChinese = "候补右前锋";
		a.abbreviation = "RW2";
		a.weightRange = new int[]{150, 260};
		a.heightRange = new int[]{66, 79};
		a.stats = new Stat[]{new Stat("acceleration"), new Stat("agility"), new Stat("stickchecking"), new Stat("fighting"), new Stat("awareness"), new Stat("stamina")};
		a.offensiveCovers = new string[]{"center"};
		Game.civData[a.id] = a;
		a = new CivObj("Defense");
		a.id = "defenseleftend";
		a.name = "Backup Left Winger";
		a.nameGerman = "Ersatzspieler Linker Angr.";
		a.nameSpanish = "Suplente de extremo izq.";
		a.nameFrench = "Ailier gauche réserviste";
		a.nameJapanese = "控え左ウイング";
		a.nameRussian = "Запасной левый нападающий";
		a.nameChinese = "候补左前锋";
		a.abbreviation = "LW2";
		a.weightRange = new int[]{150, 260};
		a.heightRange = new int[]{66, 79};
		a.stats = new Stat[]{new Stat("acceleration"), new Stat("agility"), new Stat("stickchecking"), new Stat("fighting"), new Stat("awareness"), new Stat("stamina")};
		a.offensiveCovers = new string[]{"offenseleftguard"};
		Game.civData[a.id] = a;
		a = new CivObj("Defense");
		// The id "extra" is just another key. It gets the same treatment as every other defense
		// record and covers "offenselefttackle".
		a.id = "extra";
		a.name = "Backup Center";
		a.nameGerman = "Ersatzspieler Mittelfeld";
		a.nameSpanish = "Suplente de centro";
		a.nameFrench = "Centre réserviste";
		a.nameJapanese = "控えセンター";
		a.nameRussian = "Запасной центральный";
		a.nameChinese = "候补中锋";
		a.abbreviation = "C2";
		a.weightRange = new int[]{150, 250};
		a.heightRange = new int[]{66, 79};
		a.stats = new Stat[]{new Stat("speed"), new Stat("stickchecking"), new Stat("agility"), new Stat("awareness"), new Stat("aggression"), new Stat("positioning")};
		a.offensiveCovers = new string[]{"offenselefttackle"};
		Game.civData[a.id] = a;
	}
	
	/// <summary>
	/// Changes only each record's name field, never the dictionary itself, so changing values while
	/// enumerating Keys does not invalidate the loop. If Settings.Language matches none of the six
	/// branches, names are left as they are. Because the English text lives only in name, switching
	/// back to English after a translation needs SetupCivData to run again. Switching straight from
	/// one translated language to another works, since the translations stay in their own fields.
	/// </summary>
	public virtual void LocalizeCivData() {
		foreach(var key in Game.civData.Keys) {
			// Each record is fetched by key and edited in place. Code holding a reference to the
			// same CivObj sees the new name straight away.
			var c = Game.civData[key];
			// Settings.Language is compared as an exact string, so a value with different spelling
			// or case falls through every branch and keeps the current names.
			if(Settings.Language == "German") {
				// The empty-string check leaves the current name in place when a translation is
				// blank. Each branch follows the same pattern, so a record missing one language
				// still shows a readable name.
				if(c.nameGerman != "")
					c.name = c.nameGerman;
			} else if(Settings.Language == "Spanish") {
				// Same rule as the German branch: a blank Spanish entry keeps whatever name the
				// record has now.
				if(c.nameSpanish != "")
					c.name = c.nameSpanish;
			} else if(Settings.Language == "French") {
				// Same rule for French: a blank French entry keeps the current name.
				if(c.nameFrench != "")
					c.name = c.nameFrench;
			} else if(Settings.Language == "Japanese") {
				// Same rule for Japanese: a blank Japanese entry keeps the current name.
				if(c.nameJapanese != "")
					c.name = c.nameJapanese;
			} else if(Settings.Language == "Russian") {
				// Same rule for Russian: a blank Russian entry keeps the current name.
				if(c.nameRussian != "")
					c.name = c.nameRussian;
			} else if(Settings.Language == "Chinese") {
				// Same rule for Chinese, the last language handled here. No branch exists for
				// English, which relies on the names SetupCivData assigns.
				if(c.nameChinese != "")
					c.name = c.nameChinese;
			}
		}
	}
}
