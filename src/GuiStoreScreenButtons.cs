/*
 * Store overlay handlers. Coin-pack and item buttons start purchases through IAPManager, help
 * buttons spawn an explanatory panel under a tagged parent and freeze scrolling until
 * CloseHelpPanel destroys it, and close returns to play mode. Every public handler except
 * CloseHelpPanel checks CanClickButtons, then locks buttons briefly, so a repeat tap inside that
 * window neither starts a second purchase nor spawns a second panel.
 */
using UnityEngine;
using Prime31;

public class GuiStoreScreenButtons : MonoBehaviour
{
	
	/// <summary>
	/// Loads the prefab from Resources at Prefabs/Store/ plus the given name and parents it under
	/// the object tagged HelpPanelParent; a missing prefab or missing tagged parent makes this
	/// throw. Local position and scale are set after reparenting because assigning transform.parent
	/// keeps the world transform, so the panel would otherwise keep its old world-space scale.
	/// </summary>
	private void CreateHelpPanel(string panelPrefab){
		GameObject helpPanel = Instantiate(Resources.Load("Prefabs/Store/"+panelPrefab)) as GameObject;
		helpPanel.transform.parent = GameObject.FindGameObjectWithTag("HelpPanelParent").transform;	
		helpPanel.transform.localPosition = new Vector3(0, 200, 0);
		helpPanel.transform.localScale = Vector3.one;
		// Only these two panels are raised to ScreenManager's current highest panel depth; the
		// others keep the depth set in their prefab.
		if(panelPrefab == "GuiStoreThunderHelpPanel" || panelPrefab == "GuiStoreShieldHelpPanel"){
			helpPanel.transform.GetComponentInChildren<UIPanel>().depth = ScreenManager.Instance.CurrentHighestPanelDepth;
		}
		// Scrolling stays off until CloseHelpPanel turns it back on.
		ManagerMono.Instance.EnableScrolling(false);
		
	}
	
	
	
	/// <summary>
	/// Coin packs take no argument and lock buttons for 0.7 s, the same as close and the help
	/// buttons; the item purchases below lock for 0.5 s.
	/// </summary>
	public void CoinsPack1Button( ){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseCoinsPack1();
			ScreenManager.Instance.DisableButtonsFor(0.7f);	
		}
	}
	
	public void CoinsPack2Button( ){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseCoinsPack2();
			ScreenManager.Instance.DisableButtonsFor(0.7f);	
		}
	}
	
	public void CoinsPack3Button( ){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseCoinsPack3();
			ScreenManager.Instance.DisableButtonsFor(0.7f);	
		}
	}
	
	public void CoinsPack4Button( ){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseCoinsPack4();
			ScreenManager.Instance.DisableButtonsFor(0.7f);	
		}
	}
	

	/// <summary>
	/// Sets IsPlayMode back to true whichever screen opened the store; the Buy buttons on the
	/// world, level, objectives and game screens clear it, but the end-level failed screen's Buy
	/// does not.
	/// </summary>
	public void CloseButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			ScreenManager.Instance.Hide(ScreenManager.Instance.StoreScreen, -1);
			ManagerMono.IsPlayMode = true;
			ScreenManager.Instance.DisableButtonsFor(0.7f);	
		}
	}
	
	/// <summary>
	/// Help buttons differ only in the prefab name passed to CreateHelpPanel; each name must exist
	/// under Resources/Prefabs/Store.
	/// </summary>
	public void ColorChangersHelpButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			CreateHelpPanel("GuiStoreChangersHelpPanel");
			ScreenManager.Instance.DisableButtonsFor(0.7f);	
		}
	}
	
	public void ColorSmashersHelpButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			CreateHelpPanel("GuiStoreSmashersHelpPanel");
			ScreenManager.Instance.DisableButtonsFor(0.7f);	
		}
	}
	
	/// <summary>
	/// Item purchases pass null as their only argument; this and the other item Buy handlers differ
	/// only in which IAPManager method they call.
	/// </summary>
	public void LivesBuyButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseMoreLives(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}
	
	public void ThunderBuyButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseThunders(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}
	public void ThunderHelpButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			CreateHelpPanel("GuiStoreThunderHelpPanel");
			ScreenManager.Instance.DisableButtonsFor(0.7f);	
		}
	}
	
	public void ExtraMovesBuyButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseExtraMoves(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}
	public void ExtraMovesHelpButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			CreateHelpPanel("GuiStoreMovesHelpPanel");
			ScreenManager.Instance.DisableButtonsFor(0.7f);	
		}
	}
		
	public void ShieldBuyButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseShields(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}
	public void ShieldHelpButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			CreateHelpPanel("GuiStoreShieldHelpPanel");
			ScreenManager.Instance.DisableButtonsFor(0.7f);	
		}
	}
	
	public void TimerBuyButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseExtraTime(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}
	public void TimerHelpButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			CreateHelpPanel("GuiStoreTimerHelpPanel");
			ScreenManager.Instance.DisableButtonsFor(0.7f);	
		}
	}
	
	public void NewWorldHelpButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			CreateHelpPanel("GuiStoreNewWorldHelpPanel");
			ScreenManager.Instance.DisableButtonsFor(0.7f);	
		}
	}
	
	/// <summary>
	/// Each ColorChangerNBuyButton calls PurchaseColorChangerN with the matching index, 0 through
	/// 4.
	/// </summary>
	public void ColorChanger0BuyButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseColorChanger0(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}
	public void ColorChanger1BuyButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseColorChanger1(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}
	public void ColorChanger2BuyButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseColorChanger2(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}
	public void ColorChanger3BuyButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseColorChanger3(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}
	public void ColorChanger4BuyButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseColorChanger4(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}
	
	
	/// <summary>
	/// The changer bundle is bought like a single item, with null and a 0.5 s lock.
	/// </summary>
	public void ColorChangerBundleBuyButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseColorChangerBundle(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}
	
	public void ColorChangerBundleHelpButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			CreateHelpPanel("GuiStoreChangersBundleHelpPanel");
			ScreenManager.Instance.DisableButtonsFor(0.7f);	
		}
	}
	
	
	
	
	/// <summary>
	/// Smasher buttons are named by a pair of digits from 0 to 4 in ascending order, while the IAP
	/// methods number those ten pairs in sequence: 01 to 0, 02 to 1, 03 to 2, 04 to 3, 12 to 4, 13
	/// to 5, 14 to 6, 23 to 7, 24 to 8, 34 to 9. Pair 12 is the fifth pair listed, so it maps to
	/// PurchaseColorSmasher4.
	/// </summary>
	public void ColorSmasher01BuyButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseColorSmasher0(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}
	public void ColorSmasher02BuyButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseColorSmasher1(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}	
	
	public void ColorSmasher03BuyButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseColorSmasher2(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}	
	
	public void ColorSmasher04BuyButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseColorSmasher3(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}
	
	public void ColorSmasher12BuyButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseColorSmasher4(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}
	
	public void ColorSmasher13BuyButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseColorSmasher5(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}
	
	public void ColorSmasher14BuyButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseColorSmasher6(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}
	
	public void ColorSmasher23BuyButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseColorSmasher7(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}
	
	public void ColorSmasher24BuyButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseColorSmasher8(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}
	
	public void ColorSmasher34BuyButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseColorSmasher9(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}
	/// <summary>
	/// Bundle buttons map directly: BundleNBuy calls PurchaseBundleN for N from 0 to 6.
	/// </summary>
	public void Bundle0Buy(){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseBundle0(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}
	public void Bundle1Buy(){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseBundle1(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}
	public void Bundle2Buy(){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseBundle2(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}
	public void Bundle3Buy(){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseBundle3(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}
	public void Bundle4Buy(){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseBundle4(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}
	public void Bundle5Buy(){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseBundle5(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}
	public void Bundle6Buy(){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseBundle6(null);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);	
		}
	}
	
	public void ColorSmasherBundleHelpButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			CreateHelpPanel("GuiStoreSmashersBundleHelpPanel");
			ScreenManager.Instance.DisableButtonsFor(0.7f);	
		}
	}
	
	/// <summary>
	/// Not gated by CanClickButtons. FindGameObjectWithTag returns a single object, so with several
	/// help panels open one call destroys one of them and still re-enables scrolling.
	/// </summary>
	public void CloseHelpPanel( ){
		Destroy(GameObject.FindGameObjectWithTag("HelpPanel"));
		ManagerMono.Instance.EnableScrolling(true);
	}
}
