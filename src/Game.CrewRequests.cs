/*
 * Sends the team join, kick, chat and board requests and turns their colon- or backtick-separated
 * replies into state. CheckChat and CrewChatSend share CrewChatLastMessageID and the stored
 * Secret, and each reply replaces the Secret that the next request sends. Scroll2 lays out and
 * scrolls the motto texts of the join rows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text.RegularExpressions;

public partial class Game : MonoBehaviour{

	/// <summary>
	/// Joins ListedCrews[Index] by its ID and sends the search box text as the invite code. A reply
	/// of -1 raises format error 3, and -2 means the team is full. A reply of '1:record' is parsed
	/// and leads to InCrew. Only the text between the first and second colon reaches ParseYourCrew,
	/// and anything else raises format error 4.
	/// </summary>
	IEnumerator CrewJoin(int Index){CrewOutMenu . SetActive ( false ) ;CrewLoadingWheel . SetActive ( true ) ;string ID =  ListedCrews[Index].ID.ToString();string PlayerName =  Menus.NEscapeURL (Menus.PlayerName);string InviteCode =  CrewSearchInput.text;print("JoinCrew(): " + ID);WWWForm Form = new WWWForm();Form.AddField( "DeviceID" , Settings.DeviceID );Form. AddField( "PlayerName" , PlayerName );Form. AddField( "CivName" , "asdf" );Form. AddField( "CrewID" , ID );Form. AddField( "InviteCode" , InviteCode );WWW Call= new WWW("https://game-server.example/System/HockeyClicker/CrewJoin.php" , Form);yield return Call;if(String.IsNullOrEmpty(Call.error)){print(Call.text);
var P = Regex.Split(Call.text, ":"); if(Call.text == "-1")CrewFormatError("3");else if(Call.text == "-2"){Menu.Popup("This team is full");CrewLoadingWheel.SetActive(false);}else if(P.Length > 1 && P[0] == "1" && ParseYourCrew(P[1]))InCrew();else CrewFormatError("4");}else{CrewConnectionError();}}

	/// <summary>
	/// Index is a position in the sorted Members array, and that member's ID is sent along with a
	/// nested Menus.Hash. Replies -1 and -2 are rejections, and a parsable reply is the updated
	/// team. The kick menu closes whatever the outcome.
	/// </summary>
	IEnumerator KickCrew(int Index){print("KickCrew: " + Index);WWWForm Form = new WWWForm();Form.AddField( "DeviceID" , Settings.DeviceID );Form.AddField( "CrewID" , Saver.GetInt("CrewID") );Form.AddField( "KickNum" , YourCrew.Members[Index].ID );var Scrambler =  Menus.Hash (Menus.Hash(Settings.DeviceID+"SALT_PLACEHOLDER_2"+ Saver.GetInt("CrewID")) +"SALT_PLACEHOLDER_3"+Menus.Hash("SALT_PLACEHOLDER_4"+(YourCrew.Members[Index].ID+3002)));Form.AddField( "scra" , Scrambler );WWW Call= new WWW("https://game-server.example/System/HockeyClicker/CrewKick.php" , Form);yield return Call;if(String.IsNullOrEmpty(Call.error)){print(Call.text);if(Call.text == "-1") Menu.Popup("You are not the coach of this team.");else if( Call.text == "-2")  Menu.Popup("Could not find player with that name in your team.");else if(ParseYourCrew(Call.text) )InCrew();else CrewFormatError("6");}else{CrewConnectionError();}CrewKickMenu.SetActive(false);}

	/// <summary>
	/// Fetches only when LastCrewChatUpdate exceeds 30; otherwise it restarts ChatRefresh by name.
	/// 'XXX' means overload. '1:id:messages:secret' updates the last ID, shows the messages and
	/// stores the Secret. '-1:secret' shows error 485 but still stores the Secret. The panel is
	/// shown on every path.
	/// </summary>
	IEnumerator CheckChat(){
CrewBoardsMenu.SetActive(false);CrewChatMenu.SetActive(true);StopCoroutine("ChatRefresh");
if(LastCrewChatUpdate > 30){
LastCrewChatUpdate = 0;CrewLoadingWheel.SetActive(true);if(CrewChatPlayers == null){
CrewChatPlayers = new List<string>();CrewChatMessages = new List<string>();}WWWForm Form = new WWWForm();Form.AddField( "DeviceID" , Settings.DeviceID );Form.AddField( "CrewID" , ""+Saver.GetInt("CrewID") );Form.AddField( "LastMID" , ""+CrewChatLastMessageID );print(CrewChatLastMessageID);string Scrambler =  Menus.Hash (Menus.Hash(Settings.DeviceID+"SALT_PLACEHOLDER_5")+ "SALT_PLACEHOLDER_6"+Saver.GetInt("CrewID"));Form.AddField( "scra" , Scrambler );WWW Call= new WWW("https://game-server.example/System/HockeyClicker/GetMessages.php" , Form);print("tryit");yield return Call;if(String.IsNullOrEmpty(Call.error)){if(CrewChatMessageObjects == null){
CrewChatMessageObjects = new List<Text>();}
var P = Regex.Split(Call.text, ":");int Count;if(Call.text == "XXX")Menu.Popup("Chat is currently overloaded. Please try again in an hour. Thank you!");else if(P.Length == 4 && P[0] == "1" && int.TryParse(P[1], out Count)){
CrewChatLastMessageID = Count;CrewShowMessages(P[2]);Saver.Set("Secret" , P[3]);Saver.Save();}
else if(P.Length == 2 && P[0] == "-1"){
Menu.Popup( Loc.L("Error") + " 485" );Saver.Set("Secret" , P[1]);Saver.Save();}
else{
Menu.Popup( Loc.L("Error") + " 486" );}}
else{
Menu.Popup( Loc.L("Error") + " 487" );}}
else{
StartCoroutine("ChatRefresh");}
CrewInMenu.SetActive(true);CrewLoadingWheel.SetActive(false);}

	/// <summary>
	/// The stored Secret is sent and also hashed with the escaped message and crew ID. Replies use
	/// CheckChat's colon format, and the input is cleared only on success.
	/// </summary>
	IEnumerator CrewChatSend(){
CrewLoadingWheel.SetActive(true);CrewChatMenu.SetActive(false);CrewInMenu.SetActive(false);StopCoroutine("ChatRefresh");
WWWForm Form = new WWWForm();Form.AddField( "DeviceID" , Settings.DeviceID );Form.AddField( "CrewID" , ""+Saver.GetInt("CrewID") );Form.AddField( "PlayerName" , Menus.NEscapeURL(Menus.PlayerName) );Form.AddField( "Message" , Menus.NEscapeURL(CrewChatInput.text) );Form.AddField( "Secret" , Saver.Get("Secret") );Form.AddField( "LastMID" , ""+CrewChatLastMessageID );string Scrambler =  Menus.Hash ( Menus.Hash(Settings.DeviceID+"SALT_PLACEHOLDER_7"+Menus.NEscapeURL(Menus.PlayerName)) +"SALT_PLACEHOLDER_8"+ Menus.Hash(Saver.Get("Secret")+"SALT_PLACEHOLDER_9"+ Menus.NEscapeURL(CrewChatInput.text) +"SALT_PLACEHOLDER_10"+Saver.GetInt("CrewID")));Form.AddField( "scra" , Scrambler );WWW Call= new WWW("https://game-server.example/System/HockeyClicker/SendMessage.php" , Form);yield return Call;if(String.IsNullOrEmpty(Call.error)){var P = Regex.Split(Call.text, ":");int Count;if(P.Length == 4  && P[0]=="1" && int.TryParse(P[1], out Count)){
CrewChatLastMessageID = Count;CrewShowMessages(P[2]);CrewChatInput.text = "";Saver.Set("Secret" , P[3]);Saver.Save();}
else if(P.Length == 2 && P[0] == "-1"){
Menu.Popup( Loc.L("Error") + " 481" );Saver.Set("Secret" , P[1]);Saver.Save();}
else{Menu.Popup( Loc.L("Error") + " 482" );}}else{Menu.Popup( Loc.L("Error") + " 483" );}CrewChatMenu.SetActive(true);CrewInMenu.SetActive(true);CrewLoadingWheel.SetActive(false);}

	/// <summary>
	/// List 0 is conquest and 1 is career. Within 60 of the last download the cached board is shown
	/// without a request; otherwise the timer resets before fetching. The reply needs 5 backtick
	/// parts. Part 0's teams are copied in order, then part 1's with its first two swapped (X, Y, Z
	/// becomes Y, X, Z), and part 2 is the rank. Each ParseUnfilled call replaces
	/// ParsedUnfilledCrew, so results are copied before the next parse.
	/// </summary>
	IEnumerator CrewBoardDownload(int List){CrewLoadingWheel.SetActive(true);CrewInMenu.SetActive(false);CrewBoardsMenu.SetActive(false);CrewChatMenu.SetActive(false);BoardToShow = List;if(List == 0){if(LastConquestBoardUpdate >=60){LastConquestBoardUpdate = 0;}else{ShowBoards(LastConquestMessage, LastConquestRank);yield break;}}else{if(LastCareerBoardUpdate >=60){LastCareerBoardUpdate = 0;}else{ShowBoards(LastCareerMessage, LastCareerRank);yield break;}}WWWForm Form = new WWWForm();Form.AddField( "DeviceID" , Settings.DeviceID );Form.AddField( "IsCareer" , List );WWW Call= new WWW("https://game-server.example/System/HockeyClicker/CrewBoards.php" , Form);yield return Call;if(String.IsNullOrEmpty(Call.error)){print(Call.text);var P = Regex.Split(Call.text, "`");if( P.Length == 5 && ParseUnfilled(P[0]) && ParseUnfilled(P[1]) ){
List<Crew> SortedUnfilled = new List<Crew>();ParseUnfilled(P[0]);for(int i = 0; i < ParsedUnfilledCrew.Count; ++i)SortedUnfilled.Add(ParsedUnfilledCrew[i]);ParseUnfilled(P[1]);for(int i = 0; i < ParsedUnfilledCrew.Count; ++i){if(i == 0 && ParsedUnfilledCrew.Count > 1)SortedUnfilled.Add(ParsedUnfilledCrew[1]);else if(i == 1)SortedUnfilled.Add(ParsedUnfilledCrew[0]);else SortedUnfilled.Add(ParsedUnfilledCrew[i]);}ShowBoards(SortedUnfilled , int.Parse(P[2]));}else CrewFormatError("7");}else{CrewConnectionError();}}

	/// <summary>
	/// After one frame, a text narrower than the combined row, centre and mask widths minus 70 is
	/// centred, and its copy is parked at x 9999. A longer text starts at x 100 with its copy 60
	/// units past its end, so width 800 puts the copy at 960. Both then move left at 50 × scale
	/// factor per second. A copy fully past the left edge jumps to the larger of the combined width
	/// and 60 past the other copy.
	/// </summary>
	IEnumerator Scroll2(){yield return null;
RectTransform[] RT1 = new RectTransform[JoinCrewTops.Length]; RectTransform[] RT2 = new RectTransform[JoinCrewTops.Length];Boolean[] ShouldSpace = new Boolean[JoinCrewTops.Length];for(int i = 0; i < RT1.Length &&  i < ListedCrews.Count ; ++i){RT1[i]  = (RectTransform) JoinCrewTops[i].gameObject.GetComponent(typeof(RectTransform));RT2[i]  = (RectTransform) JoinCrewTops2[i].gameObject.GetComponent(typeof(RectTransform));if(RT1[i].sizeDelta.x < CrewJoinRow.GetComponent<RectTransform>().sizeDelta.x+CrewJoinPurchaseCenter.sizeDelta.x+CrewJoinPurchaseCenterMessageMask.sizeDelta.x-70)
{ShouldSpace[i] = false;RT1[i].anchoredPosition = new Vector2((-RT1[i].sizeDelta.x/2)+(CrewJoinRow.GetComponent<RectTransform>().sizeDelta.x+CrewJoinPurchaseCenter.sizeDelta.x+CrewJoinPurchaseCenterMessageMask.sizeDelta.x)/2, RT1[i].anchoredPosition.y);RT2[i].anchoredPosition = new Vector2(9999, RT2[i].anchoredPosition.y);}else{ShouldSpace[i] = true;RT1[i].anchoredPosition = new Vector2(100, RT1[i].anchoredPosition.y);RT2[i].anchoredPosition = new Vector2(RT1[i].anchoredPosition.x + RT1[i].sizeDelta.x+60, RT2[i].anchoredPosition.y);}
}
while(true){for(int i = 0; i < RT1.Length ; ++i){if(!ShouldSpace[i])continue;RT1[i].anchoredPosition = new Vector2(RT1[i].anchoredPosition.x - 50 * Time.deltaTime*TheCanvas.scaleFactor, RT1[i].anchoredPosition.y);RT2[i].anchoredPosition = new Vector2(RT2[i].anchoredPosition.x - 50 * Time.deltaTime*TheCanvas.scaleFactor, RT2[i].anchoredPosition.y);if(RT1[i].anchoredPosition.x < -RT1[i].sizeDelta.x ){RT1[i].anchoredPosition = new Vector2(Mathf.Max(CrewJoinRow.GetComponent<RectTransform>().sizeDelta.x+CrewJoinPurchaseCenter.sizeDelta.x+CrewJoinPurchaseCenterMessageMask.sizeDelta.x, RT2[i].anchoredPosition.x + RT2[i].sizeDelta.x+60), RT1[i].anchoredPosition.y);}if(RT2[i].anchoredPosition.x <-RT2[i].sizeDelta.x ){RT2[i].anchoredPosition = new Vector2(Mathf.Max(CrewJoinRow.GetComponent<RectTransform>().sizeDelta.x+CrewJoinPurchaseCenter.sizeDelta.x+CrewJoinPurchaseCenterMessageMask.sizeDelta.x, RT1[i].anchoredPosition.x + RT1[i].sizeDelta.x+60), RT2[i].anchoredPosition.y);}
}yield return null;}}
}
