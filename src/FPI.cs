/*
 * Runs the menus, store unlock, settings, mission setup and run-to-debrief flow as one singleton.
 * init sets up the store callbacks, screen layout, music groups, missions and achievements, and
 * registers handlers on Master.caller. Methods taking a UI argument are button handlers. Screen
 * changes such as restart, shop and main menu go through transitTo, which hands the next step to
 * the Transition page. After a death, showDied fills the debrief and decideNextDebriefScreen picks
 * the princess, missions or normal debrief. normalDebrief reveals newly reached floors and tweens
 * the distance count, and endDebrief commits gold and records and saves. The debriefing,
 * showingPrincesses and killedBoss flags decide what the restart and shop buttons do at each
 * moment.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using Holoville.HOTween;


/// <summary>
/// A plain class, not a MonoBehaviour, so nothing here runs until init is called on instance.
/// Delayed steps are queued with PuppetMaster.WaitToDo and per-update polling with
/// PuppetMaster.SetUpdate.
/// </summary>
public class FPI {
    /// <summary>
    /// The shared instance; finishedStory and finishedStory2 set killedBoss through it.
    /// </summary>
    public static FPI instance=new FPI();
    /// <summary>
    /// The Transition page, fetched in init; transitTo uses it, so init must run before any screen
    /// change.
    /// </summary>
    private Transition transit;
    /// <summary>
    /// Gold balance used as the base of the debrief count. normalDebrief resets it to the current
    /// balance plus this run's goldGiven and goldGiven2, and updateDist adds the counted distance
    /// on top of it.
    /// </summary>
    public static int beginGameGold;
    /// <summary>
    /// Distance of the finished run, set outside this file. It is the tween target of the debrief
    /// count, is added into the score, and feeds the distance records and the "SKY'S THE LIMIT"
    /// progress.
    /// </summary>
    public static int runDistance;
    /// <summary>
    /// Wherever it is used, this is added to goldGiven2, and the sum is the run's coin total.
    /// </summary>
    public static int goldGiven;
    public static int goldGiven2;
    /// <summary>
    /// endDebrief writes this into Master.stats.golds as the final balance, after normalDebrief has
    /// added goldDiff to it.
    /// </summary>
    public static int endGameGold;
    /// <summary>
    /// Highest floor reached; every debrief step that reveals princesses or items compares its own
    /// counter against this value.
    /// </summary>
    public static int lastFloor;
    /// <summary>
    /// Decided in showDied; true only when the run had the timer enabled and Global.finishedBoss is
    /// set. seeScores uses it to pick the times leaderboard.
    /// </summary>
    public static bool showTime;

    /// <summary>
    /// Animated by HOTween through the member name "distanceShown" in beginDebriefCount, so it must
    /// stay a public member with this exact name.
    /// </summary>
    public int distanceShown;
    /// <summary>
    /// Kept so endDebrief can kill the count tween when the player skips it.
    /// </summary>
    Holoville.HOTween.Tweener tween;


    /// <summary>
    /// True from showDied until endDebrief. While it is set, restartGO and gotoShop only finish the
    /// count instead of leaving, showHaveKey skips its hide listener, and allMissionsFinished shows
    /// the debrief variant.
    /// </summary>
    bool debriefing;
    /// <summary>
    /// Distance at the last redraw; updateDist redraws only once distanceShown is more than 10 past
    /// it.
    /// </summary>
    int lastDistanceShown = 0;
    /// <summary>
    /// Number of floors already shown as revealed in the debrief inventory. normalDebrief and
    /// beginDebriefPrincessUnlock step it up to lastFloor, one floor at a time.
    /// </summary>
    public static int lastLastFloor;

    /// <summary>
    /// True while the floor reveal animation runs; restartGO ignores presses until
    /// beginDebriefCount or endDebrief clears it.
    /// </summary>
    bool showingPrincesses;
    public static bool missionCleaned;

    /// <summary>
    /// Copy of lastLastFloor taken in showDied. showPrincess advances it by one per call, and
    /// decideNextDebriefScreen keeps choosing the princess screen while it is below lastFloor.
    /// </summary>
    int lastLastFloor2;
    /// <summary>
    /// Gold the balance gained since beginGameGold was last set, computed in normalDebrief and
    /// added to endGameGold.
    /// </summary>
    int goldDiff;

    /// <summary>
    /// Set when the story is finished for the first time. It turns the debrief buttons into the
    /// single boss-killed button and sends restart and shop presses to showKilledBoss.
    /// </summary>
    public bool killedBoss;

    public Vector3 anchor1Pos;
    public Vector3 anchor2Pos;
    string buyContext;

	/// <summary>
	/// One-time setup: UI state, store and event listeners, layout fitted to Master.minX/maxX,
	/// music groups and missions. The settings that depend on saved stats are applied later by
	/// checkMissions.
	/// </summary>
	public void init () {


		// The menu starts in the demo layout; onGameBoughtAlready swaps these two once the game is
		// unlocked.
		UI.getItem("fullPlay").SetActive(false);
		UI.getItem("demoPlay").SetActive(true);

		// Listeners are registered before initUnibill, so any BoughtGame call made from the store
		// callbacks already has its handler.
		Master.caller.Listen("alreadyBought",onGameBoughtAlready);
		Master.caller.Listen("BoughtGame",onGameBought);
        initUnibill();

        UI.getItem("GameCenterButton").SetActive(false);
        UI.getItem("GameCenterButton1").SetActive(false);
        UI.getItem("GameCenterButton2").SetActive(false);
        UI.getItem("GCButton").SetActive(false);

        // The settings button is shifted left by 43.8325 world units after the four leaderboard
        // buttons above are hidden.
        UI.getItem("SettingsButtonSurMainScreen").transform.Translate(-43.8325f,0,0);

        // All three button placers end up at the same local position: the y and z of buttonsPlacer
        // with x set to -43.5.
        GameObject center1 = UI.getItem("buttonsPlacer");
        Vector3 _center1=center1.transform.localPosition;
        _center1.x = -43.5f;

        Transform _center2 = UI.getItem("buttonsPlacer2").transform;
        center1.transform.localPosition=_center1;
        UI.getItem("buttonsPlacer1").transform.localPosition=_center1;
        _center2.localPosition=_center1;
        Vector3 pos = new Vector3();
        pos.x=pos.y=0;
        pos.z=101;
        pos=UI.getItem("bgTray").transform.position;
        // The tray is placed 826 units right of the screen's left edge Master.minX, so it follows
        // the device width.
        pos.x=Master.minX+826;
        UI.getItem("bgTray").transform.position=pos;

        // The side panel width follows the screen width; for example, with maxX-minX of 1136 it is
        // 1136/1.087-397, about 648, and its height stays 715.8.
        UI.getItem("bgCote").GetComponent<tk2dSlicedSprite>().dimensions=new Vector2((Master.maxX-Master.minX)/1.087f-397,715.8f);


        pos=UI.getItem("bgTray2").transform.position;
        // The right tray's x is taken from the right edge Master.maxX, minus 1024 and minus the UI
        // camera's x.
        pos.x=Master.maxX-1024-UI.Cam.transform.position.x;
        UI.getItem("bgTray2").transform.position=pos;

		transit=(Transition)UI.getPage("Transition");//load page

        Vector3 anchor1 = UI.getItem("CenterAnchor1").transform.position;
        Vector3 anchor2 = UI.getItem("CenterAnchor2").transform.position;
        // Midpoint of the two anchors; for example, anchors at x 100 and 300 put both button
        // groups at x 200.
        float centerX=(anchor1.x+anchor2.x)*0.5f;

        pos=UI.getItem("mainMenuButtons").transform.position;
        pos.x=centerX;
        UI.getItem("mainMenuButtons").transform.position=pos;

        pos=UI.getItem("shopButtons").transform.position;
        pos.x=centerX;
        UI.getItem("shopButtons").transform.position=pos;

        // Maps music names to group numbers; Title and Shop share group 0, and each level's Calm
        // and Normal tracks share that level's number.
        AudioController.assoc.Add("Title",0);
        AudioController.assoc.Add("Shop",0);
        AudioController.assoc.Add("Level 1 Calm",1);
        AudioController.assoc.Add("Level 1 Normal",1);
        AudioController.assoc.Add("Level 2 Calm",2);
        AudioController.assoc.Add("Level 2 Normal",2);



        
        // These Master.caller events are raised outside this method: the key screen, the
        // all-missions screen, closing that screen, and boss kills.
        Master.caller.Listen("MissionsFinished",showHaveKey);
        Master.caller.Listen("AllMissionsFinished",allMissionsFinished);
        Master.caller.Listen("goOnWithContinue",goOnWithContinue);

        Master.caller.Listen("BossKilled", onBossKilled);

        // Missions and achievements are built synchronously here, before the delayed checkMissions
        // reads mission state.
        beginMissions();

        // Saved volumes, sliders, language and purchase state are applied after a delay of 5 on
        // the generic queue, not during init.
        PuppetMaster.WaitToDo(checkMissions,5,ActiveState.Generic);


        // Initial current pages for the two slide helpers; transitInShop and transitInMenu
        // dereference these, so they must be set before any shop or menu page is shown.
        lastShownPage=UI.getPage("armory").GetComponent<Tween2PhasesPageAddon>();
        lastShownPage2=UI.getPage("sc_shop").GetComponent<Tween2PhasesPageAddon>();

        // When the scene has no title page, the menu is skipped and gameplay starts after a delay
        // of 8.
        if (UI.getPage("sc_title") == null) {
            PuppetMaster.WaitToDo(beginGameplay2, 8, ActiveState.Generic);
        }


        // checkQuit is polled on every update of the generic state for the life of the game.
        PuppetMaster.SetUpdate(checkQuit,"checkQuit",ActiveState.Generic);

        // Wide screens (ratio above 1.5) get the seven check text containers scaled up by 1.2;
        // narrower ones lose the two optional decorations instead.
        if (Master.ratio > 1.5f) {
            UI.getItem("checkTextContainer1").transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            UI.getItem("checkTextContainer2").transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            UI.getItem("checkTextContainer3").transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            UI.getItem("checkTextContainer4").transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            UI.getItem("checkTextContainer5").transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            UI.getItem("checkTextContainer6").transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            UI.getItem("checkTextContainer7").transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        }
        else {
            UnityEngine.GameObject.Destroy(UI.getItem("OptionalDeco1"));
            UnityEngine.GameObject.Destroy(UI.getItem("OptionalDeco2"));

        }
	}

    /// <summary>
    /// Store handlers are subscribed before Initialise so no callback raised during initialisation
    /// is missed.
    /// </summary>
    void initUnibill() {
        Unibiller.onTransactionsRestored+=onTransactionsRestored;
        Unibiller.onPurchaseFailed+=onFailed;
        Unibiller.onPurchaseComplete+=onPurchased;
        Unibiller.Initialise();
    }

    /// <summary>
    /// A failed purchase starts a restore, so the outcome is reported through
    /// onTransactionsRestored's popups.
    /// </summary>
    void onFailed(PurchasableItem obj) 
    {

        Unibiller.restoreTransactions();
    }

    /// <summary>
    /// Button handler; the result arrives through onTransactionsRestored.
    /// </summary>
    public void restoreGame(UI bt) {
        Unibiller.restoreTransactions();
    }

    /// <summary>
    /// A successful restore unlocks the game only if the "Unlock Full Game" item has a purchase
    /// count above 0; otherwise the no-purchase popup is shown. A failed restore shows the problem
    /// popup. Both popups hide themselves after a delay of 120.
    /// </summary>
    void onTransactionsRestored(bool success) 
    {
        if(success) 
        {
            if(Unibiller.GetPurchaseCount("Unlock Full Game") > 0) 
            {
                Master.caller.Call("BoughtGame");
            }
            else{
                UI.getPage("pop_noBuy").show(false,false);
                PuppetMaster.WaitToDo(()=>{

                    UI.getPage("pop_noBuy").hide(false);
                },120,ActiveState.Generic);
            }

        }
        else
        {
            UI.getPage("pop_problem").show(false,false);
            PuppetMaster.WaitToDo(()=>{

                UI.getPage("pop_problem").hide(false);
            },120,ActiveState.Generic);
        }
    }

    /// <summary>
    /// Only the "Unlock Full Game" item unlocks anything; other completed items are ignored here.
    /// </summary>
    void onPurchased(PurchasableItem obj) 
    {
        if(obj.name == "Unlock Full Game") 
        {
            Master.caller.Call("BoughtGame");
        }
    }






    /// <summary>
    /// Input.GetButtonDown is true only in the frame the button goes down, so one press quits once.
    /// </summary>
    void checkQuit () {



                
        if (Input.GetButtonDown("Quit"))
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// Each language handler sets the translator and the saved stats to the same value, then marks
    /// its own button through selectLang.
    /// </summary>
    public void englishLanguage (UI bt) {
        Translator.language = Language.english;
        Master.stats.language = Language.english;
        selectLang("bt_english");
    }

    /// <summary>
    /// Clears the language mark on all six buttons before setting it on str, so exactly one shows
    /// as selected; str must be one of those six button names.
    /// </summary>
    void selectLang (string str) {
        UI.getItem("bt_french").GetComponent<SectionButton>().selectedForLang = false;
        UI.getItem("bt_german").GetComponent<SectionButton>().selectedForLang = false;
        UI.getItem("bt_italian").GetComponent<SectionButton>().selectedForLang = false;
        UI.getItem("bt_english").GetComponent<SectionButton>().selectedForLang = false;
        UI.getItem("bt_spanish").GetComponent<SectionButton>().selectedForLang = false;
        UI.getItem("bt_portuguese").GetComponent<SectionButton>().selectedForLang = false;
        UI.getItem(str).GetComponent<SectionButton>().selectedForLang = true;
    }

    public void frenchLanguage (UI bt) {
        Translator.language = Language.french;
        Master.stats.language = Language.french;
        selectLang("bt_french");
    }

    public void germanLanguage (UI bt) {
        Translator.language = Language.german;
        Master.stats.language = Language.german;
        selectLang("bt_german");
    }

    public void italianLanguage (UI bt) {
        Translator.language = Language.italian;
        Master.stats.language = Language.italian;
        selectLang("bt_italian");
    }

    public void spanishLanguage (UI bt) {
        Translator.language = Language.spanish;
        Master.stats.language = Language.spanish;
        selectLang("bt_spanish");
    }

    public void portugueseLanguage (UI bt) {
        Translator.language = Language.portuguese;
        Master.stats.language = Language.portuguese;
        selectLang("bt_portuguese");
    }









    /// <summary>
    /// Shows the title pages after a delay of 8 through begin2.
    /// </summary>
    public void begin () {

        PuppetMaster.WaitToDo(begin2,8,ActiveState.Generic);
    }

    /// <summary>
    /// When the user is not authenticated, this press only starts authentication and no board
    /// opens; after a successful login the board opens on a later press, picking times or scores by
    /// showTime.
    /// </summary>
    public void seeScores(UI bt) {
        AudioController.Play("metallic_button_click_03");
        if (!GameCenterShell.userAuthenticated) 
        {
            GameCenterShell.AuthenticateUser(onAuthentified);
        }
        
        else if(showTime) GameCenterShell.seeHighscores("grp.kt_ios_times");
        else GameCenterShell.seeHighscores("grp.kt_ios_scores");
    }

    /// <summary>
    /// Changes the leaderboard button label only on success; a failed login leaves the label as it
    /// was.
    /// </summary>
    void onAuthentified(bool success) {
        if (success) {
            UI.setText("sendToLeaderboard","LEADERBOARD");
        }
    }

    /// <summary>
    /// The dark background stays up while the game is paused, because the pause screen shown by
    /// onPause uses it too. A language change is logged only if the language differs from the one
    /// saved when showVolumeControl opened the panel. Buttons stay disabled for a delay of 45 so
    /// the closing press does not reach what lies beneath.
    /// </summary>
    public void closeSoundControls (UI page) {
        UI.getPage("sc_sounds").hide(false);
        StatsCentral.save();
        if (!GameMaster.paused) hideDarkBG();

        if (lastLanguage != Master.stats.language) {
            Flurry.addParam("from", lastLanguage.ToString());
            Flurry.addParam("to", Master.stats.language.ToString());
            Flurry.addParam("num_died", Master.stats.numdied.ToString());
            Flurry.logEvent("change_language", false);
        }

        UI.disableAllButtons();
        PuppetMaster.WaitToDo(() => {
            UI.enableAllButtons();
        }, 45, ActiveState.Generic);

    }
    /// <summary>
    /// Language at the moment the settings panel opened; closeSoundControls compares against it.
    /// </summary>
    Language lastLanguage;
    /// <summary>
    /// Only buttons tagged "settings" stay usable while the panel is open.
    /// </summary>
    public void showVolumeControl (UI bt) {
        AudioController.Play("metallic_button_click_03");
        lastLanguage = Master.stats.language;
        UI.getPage("sc_sounds").show(false, false);
        showDarkBG();
        UI.disableAllButtonsButTag("settings");
    }

    /// <summary>
    /// Plays a sample sound right after the change so the new SFX volume can be heard.
    /// </summary>
    public void changeSFXVolume (Slider slider) {

        AudioController.SetCategoryVolume("SFX", slider.percent, 0, ActiveState.Generic);
        Master.stats.sfxPercent = slider.percent;
        AudioController.Play("enemy_projectile");

    }

    /// <summary>
    /// Writes the same value to the live control sensitivity and to the saved stats.
    /// </summary>
    public void changeTilt (Slider slider) {
        AccelControls.sensitivity2 = Master.stats.sensitivity = slider.value;
    }

    /// <summary>
    /// Steps of 0.1 on the slider percent for music and effects; the tilt buttons step the slider
    /// value by 0.05 instead.
    /// </summary>
    public void BGM_left (UI bt){
        UI.getItem("bgm slider").GetComponent<Slider>().changeValue(UI.getItem("bgm slider").GetComponent<Slider>().percent - .1f, false);
    }
    public void SFX_left (UI bt){
        UI.getItem("sfx slider").GetComponent<Slider>().changeValue(UI.getItem("sfx slider").GetComponent<Slider>().percent - .1f, false);
    }
    public void Tilt_left (UI bt){
        UI.getItem("tilt slider").GetComponent<Slider>().changeValue(UI.getItem("tilt slider").GetComponent<Slider>().value - .05f, false);
    }

    public void BGM_right (UI bt){
        UI.getItem("bgm slider").GetComponent<Slider>().changeValue(UI.getItem("bgm slider").GetComponent<Slider>().percent + .1f, false);
    }
    public void SFX_right (UI bt){
        UI.getItem("sfx slider").GetComponent<Slider>().changeValue(UI.getItem("sfx slider").GetComponent<Slider>().percent + .1f, false);
    }
    public void Tilt_right (UI bt){
        UI.getItem("tilt slider").GetComponent<Slider>().changeValue(UI.getItem("tilt slider").GetComponent<Slider>().value + .05f, false);
    }


    /// <summary>
    /// Applied to the "MasterMusic" category and saved as a percent, matching what checkMissions
    /// restores at start.
    /// </summary>
    public void changeBGMVolume (Slider slider) {
        AudioController.SetCategoryVolume("MasterMusic", slider.percent, 0, ActiveState.Generic);
        Master.stats.bgmPercent = slider.percent;
    }

    /// <summary>
    /// Sets both unlock flags and swaps the demo layout for the full one; it does not save, so
    /// callers that need persistence save afterwards, as onGameBought does.
    /// </summary>
    void onGameBoughtAlready () {


        UI.getItem("bt_buyGame").SetActive(false);

        Master.stats.unlockedGame=Master.stats.unlockedGame2=true;
        
        UI.getItem("fullPlay").SetActive(true);
        UI.getItem("demoPlay").SetActive(false);
    }

    /// <summary>
    /// Closes both unlock popups and re-enables buttons after a delay of 30, applies the unlock,
    /// saves, and finishes through hideKitten2, which raises BoughtGame2 and unfreezes the
    /// controls.
    /// </summary>
    void onGameBought () {
        showDarkBG();

        BaseParticle.particleCam=GameObject.Find("UI Camera").GetComponent<Camera>();
        UI.getPage("pop_unlock").hide(false);
        UI.getPage("pop_unlock2").hide(false);
        PuppetMaster.WaitToDo(() => {UI.enableAllButtons();}, 30, ActiveState.Generic);


         onGameBoughtAlready () ;

        StatsCentral.save ();
        hideKitten2 ();

    }

    /// <summary>
    /// When not yet unlocked, shows the confirmation popup with only "areYouSure" buttons enabled
    /// over the dark background.
    /// </summary>
    public void tryToBuyGame (UI page = null) {

        if (Master.stats.unlockedGame) {
            BaseParticle.particleCam=GameObject.Find("UI Camera").GetComponent<Camera>();
        } else {
            UI.getPage("pop_unlock2").show(false, false);
            UI.disableAllButtonsButTag("areYouSure");
            showDarkBG();
        }
    }

    /// <summary>
    /// Only starts the store flow; the outcome comes back through onPurchased or onFailed.
    /// </summary>
    public void buyGame(UI page)
    {
        Unibiller.initiatePurchase("Unlock Full Game");
    }

    /// <summary>
    /// The first time, while unlockedGame2 is still false, the controls are frozen and hideKitten2
    /// runs after a delay of 30 to raise BoughtGame2 and unfreeze. The flag is then set and saved,
    /// so later closings skip that path.
    /// </summary>
    public void hideKitten (UI page) {
        hideDarkBG();
        UI.getPage("sc_kitten").hide(false);
        if (!Master.stats.unlockedGame2) {
            ControllerInterface.freeze ();
            PuppetMaster.WaitToDo(hideKitten2, 30, ActiveState.Generic);
            hideDarkBG();

            
        }
        Master.stats.unlockedGame2 = true;
        StatsCentral.save();
    }
    
    void hideKitten2 () {
        hideDarkBG();
        BaseParticle.particleCam=GameObject.Find("UI Camera").GetComponent<Camera>();
        Master.caller.Call("BoughtGame2");
        ControllerInterface.unFreeze ();

    }



    /// <summary>
    /// Does nothing when the scene has no title page.
    /// </summary>
    void begin2 () { 
        if(UI.getPage("sc_title") != null) {
            UI.getPage("sc_title").show(false);
            UI.getPage("sc_title_text").show(false);
        }

    }


    /// <summary>
    /// Runs once, a delay of 5 after init. It shows the boss banner when missions are done but the
    /// story is not, applies saved volumes to the audio and sliders, restores the language button,
    /// and raises alreadyBought when the store or the saved flag shows the unlock.
    /// </summary>
    void checkMissions () {
        if (Master.stats.finishedMissions && !Master.stats.finishedStory) {
            UI.showGroup("beatBoss");
        }
        
        

        AudioController.SetCategoryVolume("SFX", Master.stats.sfxPercent, 0, ActiveState.Generic);
        AudioController.SetCategoryVolume("MasterMusic", Master.stats.bgmPercent, 0, ActiveState.Generic);
        UI.getItem("bgm slider").GetComponent<Slider>().changeValue(Master.stats.bgmPercent, true);
        UI.getItem("sfx slider").GetComponent<Slider>().changeValue(Master.stats.sfxPercent, true);
        UI.getItem("tilt slider").GetComponent<Slider>().changeValue(Master.stats.sensitivity, true);


        AccelControls.sensitivity2=Master.stats.sensitivity;
        SoundPackagesPackage.loadUIMusic();
        AudioController.PlayMusic("Title");

        // The settings page is switched on only for the length of the language button selection
        // and switched off again right after it.
        UI.getPage("sc_sounds").gameObject.SetActive(true);
        if (Master.stats.language != Language.undefined) {
            // The button name is built from the enum name; for example, Language.french selects
            // "bt_french".
            UI.getItem("bt_" + Master.stats.language).GetComponent<SectionButton>().select(true);
        } else {
            // With no saved language, the device language picks the button; any language not in
            // the list falls through to English.
            switch (Application.systemLanguage.ToString().ToLower()) {
            case "french":
                UI.getItem("bt_french").GetComponent<SectionButton>().select(true);
                break;
            case "spanish":
                UI.getItem("bt_spanish").GetComponent<SectionButton>().select(true);
                break;
            case "portuguese":
                UI.getItem("bt_portuguese").GetComponent<SectionButton>().select(true);
                break;
            case "german":
                UI.getItem("bt_german").GetComponent<SectionButton>().select(true);
                break;
            case "italian":
                UI.getItem("bt_italian").GetComponent<SectionButton>().select(true);
                break;
            case "english":
            default:
                UI.getItem("bt_english").GetComponent<SectionButton>().select(true);

                break;
            }   
        }
        UI.getPage("sc_sounds").gameObject.SetActive(false);


        // The unlock is granted when either the store reports a purchase or the saved stats
        // already hold it.
        if(Unibiller.GetPurchaseCount("Unlock Full Game") > 0 || Master.stats.unlockedGame) {
            Master.caller.Call("alreadyBought");
        }
    }

    /// <summary>
    /// Hides the boss banner that checkMissions and showHaveKey show.
    /// </summary>
    void onBossKilled() {
        UI.hideGroup("beatBoss");
    }

    /// <summary>
    /// Builds the whole mission and achievement table, links achievements to leaderboard ids, and
    /// starts MissionMaster. The result of each new MissionVO is not kept here; the chained calls
    /// (Pic, MissionCheck, GoalParam1, ResetTrigger, Key) each return an object the next call
    /// continues on.
    /// </summary>
    void beginMissions () {
        
        // Six goal tiers; the third argument of most MissionVO entries is a level from 0 to 5
        // paired with the goal of the same level.
        int goal0 = 250;
        int goal1 = 750;
        int goal2 = 1500;
        int goal3 = 3000;
        int goal4 = 6500;
        int goal5 = 10000;


        // ***************************monsters:****************************************
        
        new MissionVO("monsters","swordKill",0,"m_monsters_0",75,goal0);
        // ResetTrigger names a second event, here "hurt", given to the mission besides the event
        // it counts.
        new MissionVO("monsters","swordKill",1,"m_monsters_1",25,goal1)
            .ResetTrigger("hurt");
        new MissionVO("monsters","swordKill",2,"m_monsters_2",250,goal2);
        new MissionVO("monsters","swordKill",3,"m_monsters_3",50,goal3);
        // Key("infinite") ties the entry to the "infinite" key, which showKilledBoss unlocks; the
        // "bombs", "goodies" and "horns" keys used below are unlocked in unlockNewFeature.
        new MissionVO("monsters","swordKill",4,"m_monsters_4",750,goal4)
            .Key("infinite");
        new MissionVO("monsters","swordKill",5,"m_monsters_5",75,goal5)
            .ResetTrigger("hurt")
            .Key("infinite");
        
        // ***************************************************************************

        

        // ***************************distance:***************************************    
        new MissionVO("distance","update",0,"m_distance_0",500,goal0)
            .Pic("noFallDistance")
            .MissionCheck(FPM.checkHeight)
            .ResetTrigger("endGameSession");
        new MissionVO("distance","update",1,"m_distance_1",1000,goal1)
            .MissionCheck(FPM.checkHeightBeforeTime)
            .GoalParam1(2400)
            .ResetTrigger("endGameSession");
        new MissionVO("distance","update",2,"m_distance_2",3500,goal2)
            .MissionCheck(FPM.checkHeightBeforeTime)
            .GoalParam1(3000)
            .ResetTrigger("endGameSession");
        new MissionVO("distance","update",3,"m_distance_3",7500,goal3)
            .MissionCheck(FPM.checkHeightBeforeTime)
            .GoalParam1(4500)
            .ResetTrigger("endGameSession");
        new MissionVO("distance","update",4,"m_distance_4",10000,goal4)
            .MissionCheck(FPM.checkHeightBeforeTime)
            .GoalParam1(3600)
            .ResetTrigger("endGameSession")
            .Key("infinite");
        new MissionVO("distance","update",5,"m_distance_5",20000,goal5)
            .MissionCheck(FPM.checkHeightBeforeTime)
            .GoalParam1(5400)
            .ResetTrigger("endGameSession")
            .Key("infinite");
        // ***************************************************************************


        // ***************************speed:******************************************
        new MissionVO("speed","update",2,"m_speed_2",225,goal2)
            .MissionCheck(FPM.checkSpeed);
        new MissionVO("speed","update",3,"m_speed_3",425,goal3)
            .MissionCheck(FPM.checkSpeed);
        new MissionVO("speed","update",4,"m_speed_4",800,goal4)
            .MissionCheck(FPM.checkSpeed)
            .Key("infinite");
        new MissionVO("speed","update",5,"m_speed_5",1200,goal5)
            .MissionCheck(FPM.checkSpeed)
            .Key("infinite");
        // ***************************************************************************


        // ***************************potion:*****************************************
        
        new MissionVO("potion","potion",1,"m_potion_1",5,goal1);
        new MissionVO("potion","potionKill",2,"m_potion_2",25,goal2)
            .ResetTrigger("endGameSession");
        new MissionVO("potion","potionKill",3,"m_potion_3",125,goal3);
        new MissionVO("potion","potion",4,"m_potion_4",3,goal4)
            .ResetTrigger("endGameSession")
            .Key("infinite");
        new MissionVO("potion","potionKill",5,"m_potion_5",50,goal5)
            .ResetTrigger("endGameSession")
            .Key("infinite");
        
        // ***************************************************************************


        // ***************************horn:******************************************
        
        new MissionVO("horn","horn",2,"m_horn_2",3,goal2)
            .Pic("hornLv1")
            .Key("horns");
        new MissionVO("hornCritter","kingCritterKill",3,"m_hornCritter_3",2,goal3)
            .Pic("hornLv3")
            .ResetTrigger("kingGone")
            .Key("horns");
        new MissionVO("hornRibble","kingRibbleKill",3,"m_hornRibble_4",2,goal4)
            .Pic("hornLv2")
            .ResetTrigger("kingGone")
            .Key("horns");
        new MissionVO("hornTryoshka","kingTryoshkaKill",4,"m_hornTryoshka_4",15,goal4)
            .Pic("hornLv1")
            .ResetTrigger("kingGone")
            .Key("infinite");
        new MissionVO("hornCritter","kingCritterKill",4,"m_hornCritter_4",3,goal4)
            .Pic("hornLv3")
            .ResetTrigger("kingGone")
            .Key("infinite");
        
        // ***************************************************************************
        
        // ***************************item:******************************************
        
        new MissionVO("item","item",1,"m_item_1",15,goal1);
        new MissionVO("item","item",2,"m_item_2",8,goal2)
            .ResetTrigger("endGameSession");
        new MissionVO("item","item",3,"m_item_3",35,goal3);
        new MissionVO("item","item",4,"m_item_4",50,goal4)
            .Key("infinite");
        new MissionVO("item","item",5,"m_item_5",35,goal5)
            .ResetTrigger("endGameSession")
            .Key("infinite");
        
        // ***************************************************************************


        // ***************************launch:******************************************
        //"accomplish a perfect launch"
        new MissionVO("launch","perfectLaunch",0,"m_launch_0",1,goal0);
        new MissionVO("launch","perfectLaunch",1,"m_launch_1",2,goal1);
        new MissionVO("launch","perfectLaunch",2,"m_launch_2",2,goal2)
            .ResetTrigger("failPerfectLaunch");
        new MissionVO("launch","perfectLaunch",3,"m_launch_3",4,goal3)
            .Key("infinite");
        new MissionVO("launch","perfectLaunch",4,"m_launch_4",5,goal4)
            .Key("infinite");
        new MissionVO("launch","perfectLaunch",5,"m_launch_5",3,goal5)
            .ResetTrigger("failPerfectLaunch")
            .Key("infinite");
        
        // ***************************************************************************


        // ***************************gold:      **************************************
        new MissionVO("gold","update",0,"m_gold_0",1500,goal0)
            .MissionCheck(FPM.checkGold);
        new MissionVO("gold","update",1,"m_gold_1",2500,goal1)
            .MissionCheck(FPM.checkGold)
            .ResetTrigger("endGameSession");
        new MissionVO("gold","update",2,"m_gold_2",25000,goal2)
            .MissionCheck(FPM.checkGold);
        new MissionVO("gold","update",3,"m_gold_3",20000,goal3)
            .MissionCheck(FPM.checkGold)
            .ResetTrigger("endGameSession");
        new MissionVO("gold","update",4,"m_gold_4",100000,goal4)
            .MissionCheck(FPM.checkGold)
            .Key("infinite");
        new MissionVO("gold","update",5,"m_gold_5",75000,goal5)
            .MissionCheck(FPM.checkGold)
            .ResetTrigger("endGameSession")
            .Key("infinite");
        
        new MissionVO("noFallDistance","update",1,"m_noFallDistance_1",1000,goal1)
            .MissionCheck(FPM.checkHeightWhereIFell)
            .ResetTrigger("fellDown");
        new MissionVO("noFallDistance","update",2,"m_noFallDistance_2",2250,goal2)
            .MissionCheck(FPM.checkHeightWhereIFell)
            .ResetTrigger("fellDown");
        new MissionVO("noFallDistance","update",3,"m_noFallDistance_3",5250,goal3)
            .MissionCheck(FPM.checkHeightWhereIFell)
            .ResetTrigger("fellDown");
        new MissionVO("noFallDistance","update",4,"m_noFallDistance_4",7500,goal4)
            .MissionCheck(FPM.checkHeightWhereIFell)
            .ResetTrigger("fellDown")
            .Key("infinite");
        new MissionVO("noFallDistance","update",5,"m_noFallDistance_5",15000,goal5)
            .MissionCheck(FPM.checkHeightWhereIFell)
            .ResetTrigger("fellDown")
            .Key("infinite");
        
        
        // ***************************************************************************
        
        new MissionVO("speedBonus","combo",0,"m_speedBonus_0",3,goal0);
        new MissionVO("speedBonus","speedBonusGenerated",2,"m_speedBonus_2",180,goal2)
            .Pic("speedBonus2")
            .ResetTrigger("endGameSession");
        new MissionVO("speedBonus","speedBonusGenerated",3,"m_speedBonus_3",1000,goal3)
            .Pic("speedBonus2");
        new MissionVO("speedBonus","speedBonusGenerated",4,"m_speedBonus_4",500,goal4)
            .Pic("speedBonus2")
            .ResetTrigger("endGameSession")
            .Key("infinite");
        new MissionVO("speedBonus","speedBonusGenerated",5,"m_speedBonus_5",1500,goal5)
            .Pic("speedBonus2")
            .Key("infinite");
        
        new MissionVO("bomb","bombKill",1,"m_bomb_1",10,goal1)
            .Key("bombs");
        new MissionVO("bomb","bombKill",2,"m_bomb_2",7,goal2)
            .ResetTrigger("endGameSession")
            .Key("bombs");
        new MissionVO("bomb","bombKill",3,"m_bomb_3",30,goal3)
            .Key("bombs");
        new MissionVO("bomb","bombKill",4,"m_bomb_4",25,goal4)
            .Key("infinite");
        new MissionVO("bomb","bombKill",5,"m_bomb_5",15,goal5)
            .ResetTrigger("endGameSession")
            .Key("infinite");
        
        new MissionVO("goodie","goodie",2,"m_goodie_2",3,goal2)
            .Key("goodies");
        new MissionVO("goodie","goodie",3,"m_goodie_3",2,goal3)
            .ResetTrigger("endGameSession")
            .Key("goodies");
        new MissionVO("goodie","goodie",4,"m_goodie_4",8,goal4)
            .Key("infinite");
        new MissionVO("goodie","goodie",5,"m_goodie_5",3,goal5)
            .ResetTrigger("endGameSession")
            .Key("infinite");
        
        new MissionVO("ceiling","ceiling",3,"m_ceiling_3",2,goal3)
            .ResetTrigger("endGameSession")
            .Key("infinite");
        new MissionVO("ceiling","ceiling",4,"m_ceiling_4",10,goal4)
            .Key("infinite");
        new MissionVO("ceiling","ceiling",5,"m_ceiling_5",3,goal5)
            .ResetTrigger("endGameSession")
            .Key("infinite");
        
        new MissionVO("survival","update",1,"m_survival_1",1500,goal1)
            .MissionCheck(FPM.checkDash)
            .ResetTrigger("dash");
        new MissionVO("survival","noDashKill",2,"m_survival_2",10,goal2);
        new MissionVO("survival","update",3,"m_survival_3",2100,goal3)
            .MissionCheck(FPM.checkDash)
            .ResetTrigger("dash");
        new MissionVO("survival","noDashKill",4,"m_survival_4",10,goal4)
            .Key("infinite");
        new MissionVO("survival","update",5,"m_survival_5",1800,goal5)
            .MissionCheck(FPM.checkDash)
            .ResetTrigger("dash")
            .Key("infinite");


        // Achievement titles are used again verbatim in linkAchievement, in setAchievementProgress
        // and as the analytics event name, so a title must change everywhere at once.
        new AchievementVO("VANQUISHER OF EVIL","achievement_desc_01","killedBoss","boss",1);
        new AchievementVO("BOMBALICIOUS!","achievement_desc_02","bombKill2","bomb",15)
            .ResetTrigger("bombEnd");
        new AchievementVO("CONQUEROR","achievement_desc_03","completedAllMissions","mission_flag",70);
        new AchievementVO("KNIGHT OF THE ROUND TABLE","achievement_desc_04","allBought","knight_round_table",55);
        new AchievementVO("FASTER THAN THE SPEED OF LIGHT","achievement_desc_05","killedBoss","faster_speed_light",1)
            .MissionCheck(FPM.checkTimeBossKill)
            .GoalParam1(7*30*60);
        // The goal of 100000 matches the divisor showDied uses for this achievement's progress.
        new AchievementVO("SKY'S THE LIMIT","achievement_desc_06","update","sky_limit",100000)
            .MissionCheck(FPM.checkHeight);
            
        GameCenterShell.linkAchievement("VANQUISHER OF EVIL","grp.kt_ios_VANQUISHER_OF_EVIL");
        GameCenterShell.linkAchievement("BOMBALICIOUS!","grp.kt_ios_BOMBALICIOUS");
        GameCenterShell.linkAchievement("CONQUEROR","grp.kt_ios_conqueror");
        GameCenterShell.linkAchievement("KNIGHT OF THE ROUND TABLE","grp.kt_ios_KNIGHT_OF_THE_ROUND_TABLE");
        GameCenterShell.linkAchievement("FASTER THAN THE SPEED OF LIGHT","grp.kt_ios_FASTER_THAN_THE_SPEED_OF_LIGHT");
        GameCenterShell.linkAchievement("SKY'S THE LIMIT","grp.kt_ios_SKYS_THE_LIMIT");
        // Starts the leaderboard service once all six achievements are linked.
        GameCenterShell.BeginGameCenter();
        

        MissionFinishedGauge.setMax(40);

        // Mission events are subscribed right after the missions start; the handlers receive the
        // slot or achievement index as a string.
        MissionMaster.startMissions();
        MissionMaster.caller.Listen ("accomplished", onMissionAccomplished);//mission completed
        MissionMaster.caller.Listen ("accomplishedAchievement", onAchievementAccomplished);//achievement
    }

    /// <summary>
    /// p is parsed as an index into MissionMaster.achievements, for example "3" for the fourth
    /// entry. Missions are saved here only when no gameplay helper exists; the achievement title is
    /// also logged as an analytics event.
    /// </summary>
    void onAchievementAccomplished (string p) {
        AchievementVO mission=(AchievementVO)MissionMaster.achievements[int.Parse(p)].mission;
        MissionPopup.showPopup(mission.pic,mission.description,true,mission.title);
        if(GameMaster.helper==null)
            MissionMaster.save();
        Flurry.logEvent(mission.title,false);
    }

    /// <summary>
    /// p is parsed as an index into MissionMaster.slots, and that slot's picture and description
    /// fill the popup.
    /// </summary>
    void onMissionAccomplished (string p) {
        MissionVO mission=MissionMaster.slots[int.Parse(p)].mission;
        MissionPopup.showPopup(mission.pic,mission.description);
    }

    /// <summary>
    /// Pages currently on screen for the shop tabs and the menu tabs; the slide helpers read them
    /// to choose directions and then replace them.
    /// </summary>
    Tween2PhasesPageAddon lastShownPage;
    Tween2PhasesPageAddon lastShownPage2;
    /// <summary>
    /// transitInMenu runs before show so that both pages have their slide positions set when the
    /// new one appears.
    /// </summary>
    public void showQuests (UI bt) {


        if (Master.stats.finishedAllMissions) {
            transitInMenu(UI.getPage("sc_missions2"));
            UI.getPage("sc_missions2").show(false, false);
        } else {
            transitInMenu(UI.getPage("sc_missions"));
            UI.getPage("sc_missions").show(false, false);
        }

    }


    /// <summary>
    /// Copies the current run distance into the mission's advancement and reports success once it
    /// reaches the goal.
    /// </summary>
    public bool checkHeight (MissionSlot mission) {

        mission.mission.advancement = (int)GameMaster.helper.currentDist;

        return mission.mission.advancement >= mission.mission.goal;
    }

    /// <summary>
    /// advParam1 counts calls and is compared before it is incremented. With goalParam1 2400, calls
    /// that find it at 0 through 2399 go on, and the call that finds 2400 disables the mission;
    /// success is still judged on distance as in checkHeight.
    /// </summary>
    public bool checkHeightBeforeTime (MissionSlot mission) {

        mission.mission.advancement = (int)GameMaster.helper.currentDist;
        if (mission.mission.advParam1++ >= mission.mission.goalParam1) {
            mission.disableMission();
        }

        return mission.mission.advancement >= mission.mission.goal;
    }





    /// <summary>
    /// Closes the page that contains the pressed element.
    /// </summary>
    public void hideParent (UI bt) {
        UI.getParent(bt.gameObject).hide(false);
    }
    /// <summary>
    /// Also removes the dark background and re-enables buttons after a delay of 30.
    /// </summary>
    public void hideParent2 (UI bt) {
        UI.getParent(bt.gameObject).hide(false);
        hideDarkBG();
        PuppetMaster.WaitToDo(() => {
            UI.enableAllButtons();
        }, 30, ActiveState.Generic);
    }

    /// <summary>
    /// Opens the external store page.
    /// </summary>
    public void crossPromo (UI bt) {
        Application.OpenURL("https://itunes.apple.com/us/app/burrito-bison/id519781433");
    }

    /// <summary>
    /// Normal mode; once the story is finished, mission progress is locked in this mode.
    /// </summary>
    public void beginGameplay (UI bt) {//new game normal
        Global.infiniteMode = false;
        if(Master.stats.finishedStory)
            MissionMaster.progressLocked=true;
        commonBeginGameplay();
    }

    /// <summary>
    /// initializeGameplay0 is raised before the camera moves, and initializeGameplay only when the
    /// 1.8 second ease to y -768 completes. Buttons are disabled for the whole move and re-enabled
    /// a delay of 2 after that.
    /// </summary>
    void commonBeginGameplay() {
        UI.getPage("sc_mainMainMenu").hide(false);
        UI.getPage("sc_social").hide(false);
        Transform t = GameObject.Find("gameplayCam").transform;
        GameMaster.caller.Call("initializeGameplay0");
        HOTween.To(t, 1.8f, new TweenParms().Ease(EaseType.EaseInOutQuad).Prop("localPosition", new Vector3(0, -768, -305)).OnComplete(beginGameplayForReal));
        AudioController.SetCategoryVolume("Music", 0.7f, 1, ActiveState.Generic);
        SoundPackagesPackage.loadUIMusic();
        AudioController.PlayMusic("Shop");
        UI.disableAllButtons();
    }

    /// <summary>
    /// These three open external social pages in the browser.
    /// </summary>
    public void gotoFacebook (UI bt) {
        Application.OpenURL("http://www.facebook.com/norlanex");
    }

    public void gotoTwitter (UI bt) {
        Application.OpenURL("http://twitter.com/norlanex");
    }
    public void gotoGePlus (UI bt) {
        Application.OpenURL("http://plus.google.com/000000000000000000000/");
    }

    /// <summary>
    /// Same start as commonBeginGameplay without hiding menus or moving the camera: both gameplay
    /// events are raised in a row.
    /// </summary>
    public void shortcutBeginGameplay () {
        GameMaster.caller.Call("initializeGameplay0");
       
        AudioController.SetCategoryVolume("Music", 0.7f, 1, ActiveState.Generic);
        SoundPackagesPackage.loadUIMusic();
        AudioController.PlayMusic("Shop");
        beginGameplayForReal();
    }

    /// <summary>
    /// Second stage of a run start; pausing is allowed from here on.
    /// </summary>
    void beginGameplayForReal () {
        GameMaster.caller.Call("initializeGameplay");
        GameMaster.canPause = true;
        PuppetMaster.WaitToDo(UI.enableAllButtons,2,ActiveState.Generic);
    }
    /// <summary>
    /// Infinite mode always leaves mission progress unlocked.
    /// </summary>
    public void beginGameplayInfinite (UI bt) {
        Global.infiniteMode = true;
        MissionMaster.progressLocked = false;
        commonBeginGameplay();
    }

    /// <summary>
    /// Disables pause before the fade, so pausing cannot interrupt the screen change.
    /// </summary>
    public void exitTitle (UI bt) {
        GameMaster.canPause = false;
        transitTo(exitTitle2);
    }

    /// <summary>
    /// Loading the "dummy" scene before unloading unused assets frees the previous scene's assets;
    /// showMainMenu2 then loads "gameplay" again.
    /// </summary>
    void exitTitle2 () {

        Master.startScene("dummy");

        Resources.UnloadUnusedAssets();
        
        showMainMenu2();


    }

    /// <summary>
    /// Blocks pausing, then fades to the main menu.
    /// </summary>
    public void showMainMenu (UI bt) {
        GameMaster.canPause = false;
        transitTo(showMainMenu2);
    }
    /// <summary>
    /// Used from the pause screen: hides its dark background before fading to the main menu.
    /// </summary>
    public void showMainMenuP (UI bt) {
        hideDarkBG();
        transitTo(showMainMenu2);
    }

    /// <summary>
    /// Rebuilds the main menu behind the fade: greeting sprites, title music, and the infinite
    /// button, which is usable only after the story is finished. A first-time player gets the intro
    /// after a delay of 20 instead of the menu pages.
    /// </summary>
    public void showMainMenu2 () {

        UnloadableSprite.loadCollection("greetings");

        UI.getPage("sc_mainMenu").hide(true);
        SoundPackagesPackage.loadUIMusic();
        AudioController.SetCategoryVolume("Music", 1, 0, ActiveState.Generic);
        AudioController.PlayMusic("Title");
        UI.getItem("bt_infinite").GetComponent<Button>().available = Master.stats.finishedStory;
        if (Master.stats.alreadyPlayed) {
            UI.getPage("sc_mainMainMenu").show(false, false);
            if (Master.stats.showArrows) {//only true when finished the game
                UI.getPage("arrowsForInfinite").show(false, false);
            } else {
                UI.getPage("arrowsForInfinite").hide();
            }
            UI.getPage("sc_social").show(false, false);

        } else {
            // showIntro sets alreadyPlayed, so the intro plays automatically only once.
            PuppetMaster.WaitToDo(showIntro, 20, ActiveState.Generic);
        }

        UI.getPage("MissionOverviewForLaunch").hide(true);

        if (!Global.infiniteMode) {
            Master.startScene("gameplay");
        } else {
            Master.startScene("gameplay");
        }
        // The camera is reset to the menu height one delay unit later, once the freshly started
        // scene can be found.
        PuppetMaster.WaitToDo(showMainMenu3, 1, ActiveState.Generic);




    }

    /// <summary>
    /// Places the camera at y -27, the menu position; commonBeginGameplay eases it from here down
    /// to -768.
    /// </summary>
    void showMainMenu3 () {
        Transform t = GameObject.Find("gameplayCam").transform;
        t.localPosition = new Vector3(0, -27, -305);
    }



    /// <summary>
    /// Restarts gameplay directly: unfreezes the controls, reloads the scene, raises
    /// initializeGameplay0 on the next queued step and initializeGameplay a delay of 2 later, and
    /// frees the shop sprite collections that gotoShop2 loads.
    /// </summary>
    void beginGameplay2 () {
        UI.enableAllButtons();
        ControllerInterface.unFreeze();
        GameMaster.ready = false;



        Master.startScene("gameplay");
        // Queued with a delay of 0 rather than called directly, so it runs after startScene has
        // returned.
        PuppetMaster.WaitToDo(() => {
            GameMaster.caller.Call("initializeGameplay0");
        }, 0, ActiveState.Generic);

        UI.getPage("sc_mainMenu").hide(true);
        PuppetMaster.WaitToDo(beginGameplayForReal, 2, ActiveState.Generic);




        UnloadableSprite.unloadCollection("knightRep");

        UnloadableSprite.unloadCollection("shopBG");
        UnloadableSprite.unloadCollection("shopItems");
    }

    /// <summary>
    /// Shows the mission overview before a launch.
    /// </summary>
    public void showMissionsToDo () {
        UI.getPage("MissionOverviewForLaunch").show(false, false);
        UI.showGroup("missionForLaunch");
    }

    /// <summary>
    /// While floors are being revealed the press is ignored. During the count, the first press only
    /// finishes it through endDebrief. After a boss kill, the press hides the debrief and runs
    /// showKilledBoss after a delay of 60. Otherwise the run restarts behind a fade and every
    /// record, pause and debrief page is closed.
    /// </summary>
    public void restartGO (UI bt = null) {




        if (!showingPrincesses) {

            if (debriefing) {
                endDebrief();
                return;
            }
            if (killedBoss) {
                killedBoss=false;
                UI.getPage("sc_debrief").hide(false);
                PuppetMaster.WaitToDo(showKilledBoss,60,ActiveState.Generic);
                return;
            }
            GameMaster.canPause = false;
            transitTo(restartGO2);
            UI.getPage("sc_debrief").hide(false);
            UI.getPage("goldRecord").hide(false);
            UI.getPage("distRecord").hide(false);
            UI.getPage("timeRecord").hide(false);
            
            Debug.Log("restartGO");
            
            UI.getPage("sc_pause").hide(false);
            UI.getPage("sc_pause2").hide(false);
            hideDarkBG();
        }
    }
	
	
	/// <summary>
	/// Unlocks the "infinite" missions, sets the mission goal to 70, draws new missions, saves,
	/// hides the boss banner, and clears killedBoss so later presses act normally before leaving
	/// for the menu.
	/// </summary>
	void showKilledBoss () {
        MissionMaster.unlock("infinite");
        MissionMaster.currentGoal = 70;
        MissionMaster.getNewMissions(false);
        MissionMaster.save();
        UI.hideGroup("beatBoss", false);
        killedBoss = false;
        continueBossKilled(null);
	}

    /// <summary>
    /// Pauses gameplay, then fades to the main menu.
    /// </summary>
    public void continueBossKilled (UI bt) {
        GameMaster.pause();
        showMainMenuFromKilled(bt);


    }


    void showMainMenuFromKilled (UI bt) {
        GameMaster.canPause = false;
        transitTo(restartGO2);
        UI.getPage("sc_debrief").hide(false);
        UI.getPage("goldRecord").hide(false);
        UI.getPage("distRecord").hide(false);
        UI.getPage("timeRecord").hide(false);
        
        Debug.Log("showMainMenuFromKilled");
        
        UI.getPage("sc_pause").hide(false);
        UI.getPage("sc_pause2").hide(false);
        hideDarkBG();
        transitTo(showMainMenuFromKilled2);
    }
    /// <summary>
    /// Ends gameplay with false, as restartGO2 does, then rebuilds the main menu.
    /// </summary>
    void showMainMenuFromKilled2 () {
        GameMaster.canPause = false;
        GameMaster.endGameplay(false);
        showMainMenu2();
    }

    /// <summary>
    /// Only "areYouSure" buttons remain usable, and the popup's controller is enabled after a delay
    /// of 30, so the press that opened it cannot also confirm it.
    /// </summary>
    public void newGameAsk (UI bt) {
        Page page = UI.getPage("pop_newGame");
        UI.disableAllButtonsButTag("areYouSure");
        page.show(false, false);
        PuppetMaster.WaitToDo(newGameAsk2, 30, ActiveState.Generic);
        showDarkBG();
    }

    void newGameAsk2 () {
        UI.getPage("pop_newGame").GetComponent<ControllerPage>().enable();
    }

    /// <summary>
    /// The popup's controller starts disabled; showTuto2 brings up the continue button and enables
    /// input after a delay of 30.
    /// </summary>
    public void showTuto () {
        Page page = UI.getPage("pop_tuto");
        page.show(false, false);
        page.GetComponent<ControllerPage>().disable();
        PuppetMaster.WaitToDo(showTuto2, 30, ActiveState.Generic);
        showDarkBG();
    }

    void showTuto2 () {
        UI.getPage("tutoContinueButton").show(false, false);
        UI.getPage("pop_tuto").GetComponent<ControllerPage>().enable();
    }

    /// <summary>
    /// Same delayed-input pattern as showTuto, for the roof popup.
    /// </summary>
    public void showRoof () {
       
        Page page = UI.getPage("pop_roof");
        page.show(false, false);
        page.GetComponent<ControllerPage>().disable();
        PuppetMaster.WaitToDo(showRoof2, 30, ActiveState.Generic);
        showDarkBG();
    }

    void showRoof2 () {
        UI.getPage("roofContinueButton").show(false, false);
        UI.getPage("pop_roof").GetComponent<ControllerPage>().enable();
    }

    /// <summary>
    /// Wipes stats and missions and saves both before anything else. The debrief mission meter is
    /// put back at a fixed position, since allMissionsFinished may have pushed it 1000 units back
    /// in z, and the intro then plays again with buttons blocked for a delay of 40.
    /// </summary>
    public void newGame (UI bt) {

        StatsCentral.reset();
        MissionMaster.resetAll();
        MissionMaster.save();
        StatsCentral.save();

        if(GameObject.Find("missionsMeterDebriefing") != null) {
            GameObject.Find("missionsMeterDebriefing").transform.position=new Vector3(679,-204,0);
        }

        UI.getPage("pop_newGame").hide(false);
        UI.getPage("sc_sounds").hide(false);
        UI.hideGroup("beatBoss");
        hideDarkBG();
        showIntro();//intro again

        UI.disableAllButtons();
        PuppetMaster.WaitToDo(() => {UI.enableAllButtons ();}, 40, ActiveState.Generic);

    }


    /// <summary>
    /// Button-facing wrapper that runs restartGO's full decision logic.
    /// </summary>
    public void restartGOP (UI bt) {
        restartGO();
    }



    /// <summary>
    /// Starts a normal run after the intro, then one delay later switches the music to the shop
    /// track at 0.7 volume.
    /// </summary>
    public void goOnIntro () {

        beginGameplay(null);

        PuppetMaster.WaitToDo(() => {
            AudioController.PlayMusic("Title");
            AudioController.PlayMusic("Shop");
            AudioController.SetCategoryVolume("Music", 0.7f, 1, ActiveState.Generic);
        }, 1, ActiveState.Generic);
    }

    /// <summary>
    /// Forces normal mode before going to the shop.
    /// </summary>
    public void beginStartGame (UI bt) {
        Global.infiniteMode = false;
        gotoShop(null);
    }

    /// <summary>
    /// Marks the game as played, so showMainMenu2 opens the menu next time, then plays the intro
    /// movie and continues with goOnIntro.
    /// </summary>
    public void showIntro () {
        GameMaster.canPause = false;
        Master.stats.alreadyPlayed = true;
        Global.infiniteMode = false;
        UI.getPage("sc_mainMainMenu").hide(false);
        UI.getPage("sc_social").hide(false);
        playMovie ("Intro(c2).mp4", goOnIntro);
    }

    void playMovie (string moviePath, System.Action todoAfter, bool cancel = false) {
        UI.getPage("sc_blackFade").show(false, false);
        PuppetMaster.WaitToDo(() => {

            if(cancel) Handheld.PlayFullScreenMovie (moviePath, Color.black, FullScreenMovieControlMode.CancelOnInput);
            else Handheld.PlayFullScreenMovie (moviePath, Color.black, FullScreenMovieControlMode.Hidden);

            UI.getPage("sc_blackFade").hide(false);

            todoAfter();
        }, 60, ActiveState.Generic);
    }


    void onIntroFinished () {
        UI.getPage("sc_intro").GetComponent<ControllerPage>().enable();
        UI.getPage("introContinueButton").show(false, false);

    }

    /// <summary>
    /// Raises the same event allMissionsFinished raises, so goOnWithContinue closes the
    /// all-missions page.
    /// </summary>
    public void goOnIntro2 (UI bt) {
        Master.caller.Call ("goOnWithContinue");
    }


    public void gotoShopP (UI page) {
        gotoShop(null);
    }
    /// <summary>
    /// Same debrief rules as restartGO, minus the princess check: a press during the count only
    /// finishes it, and after a boss kill showKilledBoss runs at once. Otherwise the records are
    /// closed, the HUD is hidden, and the shop is set up behind the fade.
    /// </summary>
    public void gotoShop (UI bt = null) {

        GameMaster.canPause = false;
        if (debriefing) {

            endDebrief();
            return;
        }
        if (killedBoss) {
            UI.getPage("sc_debrief").hide(false);
            showKilledBoss();
            return;

        }
        UI.getPage("goldRecord").hide(false);
        UI.getPage("distRecord").hide(false);
        UI.getPage("timeRecord").hide(false);
        hideDarkBG();

        transitTo(gotoShop2);
        hideHud(false);
    }

    /// <summary>
    /// After the boss the outro cannot be skipped and leads to finishedStory. Otherwise it can be
    /// skipped and leads to the normal death flow; both follow-ups wait a delay of 20 after
    /// playback.
    /// </summary>
    public void showEndingCinematic () {
        if (killedBoss) {

            playMovie ("outro(c).mp4", () => {
                PuppetMaster.WaitToDo(finishedStory, 20, ActiveState.Generic);
            }, false);
        } else {
            playMovie ("outro(c).mp4", () => {
                PuppetMaster.WaitToDo(GameMaster.died,20,ActiveState.Generic);
            }, true);
        }
    }


    /// <summary>
    /// Controls stay frozen until beginGameplay2 unfreezes them after the fade.
    /// </summary>
    public void gotoGameplay (UI page = null) {
        ControllerInterface.freeze();
        transitTo(beginGameplay2);
    }


    /// <summary>
    /// Sets the slide direction, closes both pause screens, then shows the shop.
    /// </summary>
    public void showShop (UI bt = null) {
        transitInMenu(UI.getPage("sc_shop"));
        UI.getPage("sc_pause").hide(false);
        UI.getPage("sc_pause2").hide(false);
        UI.getPage("sc_shop").show(false, false);
    }


    /// <summary>
    /// Runs behind the fade: loads the shop sprites, ends gameplay, switches the state to
    /// Interface, sets the mission lock, and swaps the HUD and launch pages for the shop menu with
    /// its default tabs selected.
    /// </summary>
    void gotoShop2 () {

#region reset shop+mainmenu
        UnloadableSprite.loadCollection("knightRep");
        
        UnloadableSprite.loadCollection("shopBG");
        UnloadableSprite.loadCollection("shopItems");

        UI.getPage("MissionOverviewForLaunch").hide(true);

        GameMaster.endGameplay(true);
        UI.enableAllButtons();



        if (GameMaster.gameState != ActiveState.Interface) GameMaster.gameState = ActiveState.Interface;

        // Mission progress counts in infinite mode or before the story is finished; in normal mode
        // after the story it is locked, matching beginGameplay.
        if (Global.infiniteMode || !Master.stats.finishedStory) {
            MissionMaster.progressLocked = false;
        } else {
            MissionMaster.progressLocked = true;
        }

        AudioController.SetCategoryVolume("Music", 1, 0, ActiveState.Generic);
        // Music is stopped unless the title track is playing, and then the shop track is
        // requested.
        if (AudioController.GetCurrentMusicName() != "Title")
            AudioController.StopMusic();
        SoundPackagesPackage.loadUIMusic();
        AudioController.PlayMusic("Shop");
        UI.getPage("sc_mainMenu").show(false, false);
        UI.getPage("sc_mainMainMenu").hide(true);
        UI.getPage("sc_social").hide(true);

        UI.getPage("launcher").hide(true);
        UI.hideGroup("hud", true);
        UI.getPage("time").hide(true);
        UI.getPage("MissionOverviewForLaunch").hide(true);

        UI.getItem("bt_shopInShop").GetComponent<Button>().select(true);

        UI.getItem("bt_armory").GetComponent<Button>().select(true);
#endregion

    }

    /// <summary>
    /// Hands the confirmation to the missions debrief page's own controller.
    /// </summary>
    public void goOnMissions(UI bt) {
        UI.getPage("sc_debrief_missions").GetComponent<MissionPageController>().Confirm();
    }

    /// <summary>
    /// Hides the HUD group and the timer page together.
    /// </summary>
    public void hideHud (bool instant = false) {
        UI.hideGroup("hud", instant);
        UI.getPage("time").hide(instant);
    }


    /// <summary>
    /// Pause stays blocked for a delay of 20 after the restart, then is allowed again.
    /// </summary>
    void restartGO2 () {
        GameMaster.canPause = false;
        PuppetMaster.WaitToDo(() => {
            GameMaster.canPause = true;
        }, 20, ActiveState.Generic);

        GameMaster.endGameplay(false);
        beginGameplay2();
        hideHud(true);
        UI.getPage("MissionOverviewForLaunch").hide(true);
    }



    /// <summary>
    /// Shared dark overlay; the show and hide calls are not counted, so one hide clears it however
    /// many shows came before.
    /// </summary>
    public void showDarkBG () {

        UI.getPage("sc_darkBG").show(false, false);
    }

    public void hideDarkBG () {
        UI.getPage("sc_darkBG").hide(false);
    }











    /// <summary>
    /// transitInShop runs before show so the slide direction is set first.
    /// </summary>
    public void showArmory (UI bt) {

        transitInShop(UI.getPage("armory"));
        UI.getPage("armory").show(false, false);

    }




    /// <summary>
    /// The tabs' order in shopPages sets the slide direction: moving to an earlier tab sends the
    /// old page out to x 900 and brings the new one in from x -900, and moving later does the
    /// reverse. For example, potions (index 2) to armory (index 0) slides in from the left. A name
    /// not in the list has index -1 and counts as the earliest tab.
    /// </summary>
    void transitInShop (Page newPage) {
        string[] shopPages=new string[]{"armory",
            "accessories",
            "potions",
            "potions2"};

        Tween2PhasesPageAddon newP = newPage.GetComponent<Tween2PhasesPageAddon>();
        lastShownPage.hidePosition.y=0;
        newP.showStartPosition.y=0;

        if (Array.IndexOf(shopPages,lastShownPage.name)>Array.IndexOf(shopPages,newPage.name)) {
            lastShownPage.hidePosition.x=900;
            newP.showStartPosition.x=-900;
        } else {
            lastShownPage.hidePosition.x=-900;
            newP.showStartPosition.x=900;
        }
        
        lastShownPage=newP;
    }

    /// <summary>
    /// Same rule as transitInShop for the shop, achievements and missions pages, tracked separately
    /// in lastShownPage2.
    /// </summary>
    void transitInMenu (Page newPage) {
        string[] shopPages=new string[]{"sc_shop",
            "sc_achievements",
            "sc_missions",
            "sc_missions2"};

        Tween2PhasesPageAddon newP = newPage.GetComponent<Tween2PhasesPageAddon>();
        lastShownPage2.hidePosition.y=0;
        newP.showStartPosition.y=0;

        if (Array.IndexOf(shopPages,lastShownPage2.name)>Array.IndexOf(shopPages,newPage.name)) {
            lastShownPage2.hidePosition.x=900;
            newP.showStartPosition.x=-900;
        } else {
            lastShownPage2.hidePosition.x=-900;
            newP.showStartPosition.x=900;
        }
        
        lastShownPage2=newP;
    }







    public void showAccessories (UI bt) {

        transitInShop(UI.getPage("accessories"));
        UI.getPage("accessories").show(false, false);
    }



    public void showAchievements (UI bt) {
        transitInMenu(UI.getPage("sc_achievements"));

        UI.getPage("sc_achievements").show(false, false);
    }


    /// <summary>
    /// Hands the confirmation to the new princess screen.
    /// </summary>
    public void goOnPrincess (UI bt) {
        ((NewPrincessScreen)UI.getPage("sc_newPrincess")).Confirm();
    }



    /// <summary>
    /// Opens the full potions tab once potionTab is set by unlockNewFeature level 3; before that,
    /// potions2 is shown.
    /// </summary>
    public void showPotions (UI bt) {
        if (Master.stats.potionTab) {
            transitInShop(UI.getPage("potions"));
            UI.getPage("potions").show(false, false);
            UI.getPage("potions").show(false, false);
        } else {
            transitInShop( UI.getPage("potions2"));
            UI.getPage("potions2").show(false, false);
            UI.getPage("potions2").show(false, false);
        }
	}



    /// <summary>
    /// Entry to the debrief after a death. It dims and pauses the music, with the debrief music
    /// after a delay of 5, and sets debriefing. It picks the time or score layout, submits the
    /// score, fills the record fields, and counts the death for the current mode. The next screen
    /// is chosen through decideNextDebriefScreen, a delay of 20 later when new floors were reached.
    /// </summary>
    internal void showDied () {

        AudioController.SetCategoryVolume("Music", 0.1f, 0, ActiveState.Generic);
        AudioController.PauseMusic(0);

        PuppetMaster.WaitToDo(debriefBGM, 5, ActiveState.Generic);

        lastDistanceShown = -5;
        debriefing = true;

        UI.getPage("distRecord").hide(true);
        UI.getPage("goldRecord").hide(true);
        UI.getPage("timeRecord").hide(true);

        // The time layout is used only when the run had the timer enabled and the boss had been
        // finished.
        showTime = (GameMaster.helper.timeEnabled && Global.finishedBoss);

       if(killedBoss){
            UI.getItem("bt_restartOnKilledBoss").SetActive(true);
            UI.getItem("SettingsButtonDebrief").SetActive(false);
            UI.getItem("bt_restartDebrief").SetActive(false);
            UI.getItem("bt_shopDebrief").SetActive(false);
        } else {
            UI.getItem("bt_restartOnKilledBoss").SetActive(false);
            UI.getItem("SettingsButtonDebrief").SetActive(true);
            UI.getItem("bt_restartDebrief").SetActive(true);
            UI.getItem("bt_shopDebrief").SetActive(true);
        }



        if (!showTime) {
            UI.getItem("timeInfo").SetActive(false);
            Vector3 _center1 = UI.getItem("debriefInfo").transform.localPosition;
            _center1.x = 150;
            UI.getItem("debriefInfo").transform.localPosition = _center1;
            // The submitted score is coins plus distance; for example, 300 + 200 gold and 4000 m
            // submit 4500.
            GameCenterShell.submitScore(goldGiven + goldGiven2 + runDistance, "grp.kt_ios_scores");
        } else {
            UI.getItem("timeInfo").SetActive(true);
            Vector3 _center1 = UI.getItem("debriefInfo").transform.localPosition;
            _center1.x = 0;
            UI.getItem("debriefInfo").transform.localPosition = _center1;
            // realTime is divided by 6 before display and multiplied by 10 for submission; for
            // example, 1800 shows as timify(300) and submits 3000.
            UI.setText("timeInput", GameMaster.helper.timify(GameMaster.helper.realTime / 6));
            UI.setText("timeRecordInput", GameMaster.helper.timify(Master.stats.bestTime / 6));
            // A bestTime of 0 counts as no record yet, so the first timed run always sets it.
            if (GameMaster.helper.realTime < Master.stats.bestTime || Master.stats.bestTime == 0) {
                Master.stats.bestTime = GameMaster.helper.realTime;
                UI.getPage("timeRecord").show(false, false);
            }
            GameCenterShell.submitScore(GameMaster.helper.realTime / 6 * 10, "grp.kt_ios_times");




        }



        // The count always starts from 0, and updateDist(true) draws that start at once.
        distanceShown = 0;

        if (!Global.infiniteMode) {
            UI.setText("distRecordInput", spacify(Master.stats.bestDistanceNormal) + " m");
            UI.setText("goldRecordInput", spacify(Master.stats.bestGoldNormal));
            Master.stats.numdied ++;
        } else {
            UI.setText("distRecordInput", spacify(Master.stats.bestDistanceInfinite) + " m");
            UI.setText("goldRecordInput", spacify(Master.stats.bestGoldInfinite));
            Master.stats.numdiedInfinite ++;
        }
        // Progress is the run's share of the 100000 goal; for example, 25000 m reports 0.25.
        GameCenterShell.setAchievementProgress("SKY'S THE LIMIT",runDistance/100000f);
        UI.setText("goldInput", spacify(goldGiven + goldGiven2));
        UI.setText("distInput", spacify(0) + " m");




        
        updateDist(true);
        lastLastFloor2 = lastLastFloor;
        hideHud(false);

        // The short wait happens only when a princess screen comes next.
        if (lastLastFloor2 < lastFloor) {
            PuppetMaster.WaitToDo(decideNextDebriefScreen, 20, ActiveState.Generic);
        } else {
            decideNextDebriefScreen();
        }

    }

    /// <summary>
    /// Closes the popup and returns to play; lastStomped is set as resume and onResume also do.
    /// </summary>
    public void closeMeGameplay (UI page) {
        closeMe(page);
        MainChar.instance.lastStomped=true;
        GameMaster.gameState=ActiveState.Play;
    }

    /// <summary>
    /// After the roof popup closes, the death flow starts after a delay of 35.
    /// </summary>
    public void closeMeGameplayRoof (UI page) {
        closeMe(page);
        PuppetMaster.WaitToDo(GameMaster.died,35,ActiveState.Generic);
    }
    
    /// <summary>
    /// When the pressed element is not itself a Page, its parent page is closed instead. Both
    /// continue buttons are hidden and all buttons are re-enabled.
    /// </summary>
    public void closeMe (UI page) {
        if (page.GetComponent<Page>() == null) {
            page = UI.getParent(page.gameObject);
        }
        ((Page)page).hide(false);
        UI.getPage("roofContinueButton").hide(false);
        UI.getPage("tutoContinueButton").hide(false);
        UI.enableAllButtons();
        hideDarkBG();
    }






	
	/// <summary>
	/// Brings the music back at full volume over 0.3 with the title track, after showDied paused
	/// it.
	/// </summary>
	void debriefBGM () {
        SoundPackagesPackage.loadUIMusic();
        AudioController.SetCategoryVolume("Music", 1, 0.3f, ActiveState.Generic);
        AudioController.PlayMusic("Title");

	}

    /// <summary>
    /// lastStomped is set before asking GameMaster to resume.
    /// </summary>
    public void resume (UI bt) {
        MainChar.instance.lastStomped=true;
        GameMaster.resumeAsked();
    }

    /// <summary>
    /// Priority order: a princess for each floor not yet shown, then finished missions if progress
    /// is not locked, then the normal debrief.
    /// </summary>
    public void decideNextDebriefScreen () {
        showDarkBG();
        if (lastLastFloor2 < lastFloor) {
            showPrincess();
        } else if(MissionMaster.aMissionHasFinished() && !MissionMaster.progressLocked){
            showMissions();
        } else {
            normalDebrief();
        }
    }

    void showMissions () {
        UI.getPage("sc_debrief_missions").show(false, false);
    }

    /// <summary>
    /// Handles one floor per call: the screen shows item lastLastFloor2+1 and that same level is
    /// unlocked. For example, with lastLastFloor2 2 and lastFloor 4, this call handles floor 3 and
    /// the next choice still lands on the princess screen for floor 4.
    /// </summary>
    void showPrincess () {
        ((NewPrincessScreen)UI.getPage("sc_newPrincess")).prepareToShowItemNumber(lastLastFloor2+1);

        unlockNewFeature(++lastLastFloor2);

        Flurry.addParam("num_died", Master.stats.numdied.ToString());
        Flurry.logEvent("release_princess_no" + lastLastFloor2, false);
    }

    /// <summary>
    /// Outside a debrief, the dark background is removed when the key page hides; during a debrief
    /// it stays for the debrief.
    /// </summary>
    void showHaveKey()
    {
        BaseParticle.particleCam=GameObject.Find("UI Camera").GetComponent<Camera>();

        Page page = UI.getPage("sc_newKey");
        if (!debriefing)
        {
            page.caller.Listen("hide", showBossMission);
        }
        page.show(false, false);
        showDarkBG();
        UI.showGroup("beatBoss");
    }

    void showBossMission()
    {
        hideDarkBG();
    }

    /// <summary>
    /// During a debrief, the mission meter is pushed 1000 units back in z and the all-missions page
    /// closes itself after a delay of 10; otherwise the second missions page is shown.
    /// </summary>
    void allMissionsFinished () {
        if (debriefing) {
            GameObject.Find("missionsMeterDebriefing").transform.Translate(0, 0, -1000);
            UI.getPage("sc_allMissions").show();
            PuppetMaster.WaitToDo(() => {
                Master.caller.Call("goOnWithContinue");
            }, 10, ActiveState.Generic);
        } else {
            UI.getPage("sc_missions2").show(false, false);
        }
    }

    /// <summary>
    /// The continue after the all-missions page: the page closes over the debrief, which goes on.
    /// </summary>
    void goOnWithContinue () {
        UI.getPage("sc_allMissions").hide(false);
    }

    /// <summary>
    /// Settles gold, lays out the ten floor slots, then either reveals the new floors one by one or
    /// goes straight to the count. All its queued steps use the "debrief" tag, so endDebrief can
    /// cancel them.
    /// </summary>
    void normalDebrief () {
        
        // Starting pitch of the count sound; updateDist raises it by 0.01 per click.
        pitchShift = .85f;
        
        // For example, a balance of 500 with beginGameGold 400 gives goldDiff 100; with goldGiven
        // 30 and goldGiven2 20, beginGameGold and the balance both become 550.
        goldDiff = Master.stats.golds - beginGameGold;
        beginGameGold = Master.stats.golds + goldGiven + goldGiven2;
        Master.stats.golds = beginGameGold;
        
        endGameGold += goldDiff;
        
        //build debrief inventory
        int i = 11;
        // Visits slots 10 down to 1; slots above lastLastFloor are shown as not yet appeared.
        while (--i >= 1) {
            if (i > lastLastFloor) {
                accessDebriefPrincess(i).notYetAppeared();
                accessDebriefItem(i).notYetAppeared();
            } else {
                accessDebriefPrincess(i).appeared();
                accessDebriefItem(i).appeared();
            }
        }
        
        // lastLastFloor is advanced before the first reveal, so the first revealed floor is the
        // one after the floors already shown.
        if (lastLastFloor < lastFloor) {
            showingPrincesses = true;
            lastLastFloor++;
            PuppetMaster.WaitToDo(beginDebriefPrincessUnlock, 30, "debrief", ActiveState.Generic);

        } else {
            PuppetMaster.WaitToDo(beginDebriefCount, 40, "debrief", ActiveState.Generic);
        }


        UI.getPage("sc_debrief").show(false, false);
    }
    
    /// <summary>
    /// Pads single digits to two; for example, 3 finds "princessOutline03" and 10 finds
    /// "princessOutline10".
    /// </summary>
    DebriefItem accessDebriefPrincess (int index) {
        string digits;
        if (index < 10) {
            digits = "0" + index;
        } else {
            digits = index.ToString();
        }
        
        return UI.getItem("princessOutline" + digits).GetComponent<DebriefItem>();
        
    }

    /// <summary>
    /// Same two-digit naming for the item circles, for example "circle07".
    /// </summary>
    DebriefItem accessDebriefItem (int index) {
        string digits;
        if (index < 10) {
            digits = "0" + index;
        } else {
            digits = index.ToString();
        }
        
        return UI.getItem("circle" + digits).GetComponent<DebriefItem>();
        
    }

    /// <summary>
    /// Reveals the princess for lastLastFloor now, and its item with a second flip sound a delay of
    /// 13 later. It repeats every 33 while floors up to lastFloor remain, then starts the count.
    /// For example, from 3 with lastFloor 4 it reveals 3 and 4, then counts.
    /// </summary>
    void beginDebriefPrincessUnlock () {
        accessDebriefPrincess(lastLastFloor).appear();
        AudioController.Play("princess_card_flip_00");
        PuppetMaster.WaitToDo(accessDebriefItem(lastLastFloor).appear, 13, "debrief2", ActiveState.Generic);
        PuppetMaster.WaitToDo(() => {
            AudioController.Play("princess_card_flip_00");
        }, 13, "debrief2-2", ActiveState.Generic);
        lastLastFloor++;
        if (lastLastFloor <= lastFloor) {
            PuppetMaster.WaitToDo(beginDebriefPrincessUnlock, 33, "debrief", ActiveState.Generic);
        } else {
            PuppetMaster.WaitToDo(beginDebriefCount, 33, "debrief", ActiveState.Generic);
        }
    }

    /// <summary>
    /// The count lasts 1 + sqrt(runDistance) * 0.015 seconds, for example 2.5 s for 10000 m. It
    /// eases distanceShown from 0 to runDistance, redrawing on each update and ending in
    /// endDebrief; the buy check runs a delay of 30 after it starts.
    /// </summary>
    void beginDebriefCount () {
        showingPrincesses = false;

        tween=HOTween.To(this, 1+Mathf.Sqrt(runDistance) * .015f, new TweenParms().Ease(EaseType.EaseOutCubic).Prop("distanceShown", runDistance).OnUpdate(updateDist).OnComplete(endDebrief));
        PuppetMaster.WaitToDo(showCanBuy,30,ActiveState.Generic);

    }
    void showCanBuy() {
        Shop.checkIfSomethingCanBeBought();
    }

    /// <summary>
    /// Parameterless form for the tween's OnUpdate callback.
    /// </summary>
    void updateDist () {
        updateDist(false);
    }

    int lastUpdate = 0;
    float pitchShift;

    /// <summary>
    /// Redraws the distance and score only after the shown distance moves more than 10 past the
    /// last redraw, unless forced. While it counts, the balance reads beginGameGold plus the
    /// distance shown, and a record page appears as soon as the shown distance or score passes the
    /// best for the current mode.
    /// </summary>
    void updateDist (bool forceUpdate) {
        lastUpdate++;
        
        
        if (distanceShown - lastDistanceShown > 10 || forceUpdate) {
            
            // The click sound plays at most once per three calls and never on forced redraws, so
            // the rising pitch follows the count.
            if (!forceUpdate && lastUpdate > 2) {
                pitchShift += 0.01f;
                AudioController.Play("loot_00").audio.pitch = pitchShift;
                lastUpdate = 0;
            }
            int coins=(goldGiven + goldGiven2);
            Master.stats.golds = beginGameGold + distanceShown;
            int score = coins+ distanceShown;
            UI.setText("distInput", spacify(distanceShown) + " m");
            UI.setText("goldInput", spacify(score));
            if (Global.infiniteMode) {
                
                if (distanceShown > Master.stats.bestDistanceInfinite) {
                    UI.getPage("distRecord").show(false, false);
                }
                if (score > Master.stats.bestGoldInfinite) {
                    UI.getPage("goldRecord").show(false, false);
                }
                
                
            } else {
                
                if (distanceShown > Master.stats.bestDistanceNormal) {
                    UI.getPage("distRecord").show(false, false);
                }
                if (score > Master.stats.bestGoldNormal) {
                    UI.getPage("goldRecord").show(false, false);
                }
                
                
            }
            
            lastDistanceShown = distanceShown;
        }
    }
    

    /// <summary>
    /// Ends the count at once, whether it finished or was skipped: kills the tween, cancels the
    /// queued "debrief" steps, draws the full distance, sets the final balance from endGameGold,
    /// records the floor and bests for the current mode, then saves stats and missions.
    /// </summary>
    void endDebrief () {
        debriefing = false;
        showingPrincesses = false;
        if (tween != null) {
            tween.Kill ();
        }
        PuppetMaster.StopWaitToDo("debrief", ActiveState.Generic);
        distanceShown = runDistance;
        updateDist(true);
        Master.stats.golds = endGameGold;
        Master.stats.lastFloor = lastFloor;

        if (Global.infiniteMode) {
            Master.stats.bestDistanceInfinite = Mathf.Max(runDistance, Master.stats.bestDistanceInfinite);
            // Because the best was just raised to at least runDistance, this logs both new bests
            // and runs that tie the old one.
            if(runDistance==Master.stats.bestDistanceInfinite ){
                Flurry.addParam("run_distance",runDistance.ToString());
                Flurry.logEvent("best_distance_infinite",false);
            }
            Master.stats.bestGoldInfinite = Mathf.Max(goldGiven + goldGiven2 + runDistance, Master.stats.bestGoldInfinite);
        } else {
            Master.stats.bestDistanceNormal = Mathf.Max(runDistance, Master.stats.bestDistanceNormal);
            Master.stats.bestGoldNormal = Mathf.Max(goldGiven + goldGiven2 + runDistance, Master.stats.bestGoldNormal);
        }
        
        StatsCentral.save();
        MissionMaster.save();

    }
    
    void transitTo (System.Action act) {
        transit.todo = act;
        transit.show(false, false);
    }

    /// <summary>
    /// Inserts a comma every three digits from the right; for example, 1234567 becomes "1,234,567",
    /// 1000 becomes "1,000", and 999 stays as it is.
    /// </summary>
    public static string spacify (int val) {
        string str = val.ToString();
        List<char> values = new List<char>(str.ToCharArray());
        int i = values.Count;
        int start = 0;

        // A leading minus sign is skipped, so -123456 becomes "-123,456" and -123 gets no comma.
        if (str.IndexOf("-") == 0) {
            start = 1;
        }
        
        // Inserting from right to left keeps the indexes still to be used valid, since every
        // insertion falls after them.
        while (i - 3 > start) {
            i -= 3;
            values.Insert(i, ',');
        }

        return new string(values.ToArray());
    }

    public void pause (UI bt) {
        GameMaster.TogglePause();
    }

    /// <summary>
    /// The pause screen shown depends on whether all missions are finished. The HUD is hidden, the
    /// music is muted, and the super power is suspended until onResume.
    /// </summary>
    internal void onPause () {
        if(!Master.stats.finishedAllMissions)
            UI.getPage("sc_pause").show();
        else
            UI.getPage("sc_pause2").show();
        hideHud();
        showDarkBG();
        AudioController.SetCategoryVolume("Music", 0, 0, ActiveState.Generic);
        MainChar.instance.GetComponent<SuperPowerScript>().Suspend();
    }

    /// <summary>
    /// Undoes onPause: resumes the super power, closes both pause screens, brings the HUD back at
    /// once and restores the music volume.
    /// </summary>
    internal void onResume () {
        MainChar.instance.lastStomped=true;
        MainChar.instance.GetComponent<SuperPowerScript>().Resume();
        UI.getPage("sc_pause").hide(false);
        UI.getPage("sc_pause2").hide(false);
        showHud(true);
        hideDarkBG();
        AudioController.SetCategoryVolume("Music", 1, 0, ActiveState.Generic);
    }

    /// <summary>
    /// The timer page follows the run's timeEnabled flag whenever the HUD is shown.
    /// </summary>
    internal void showHud (bool instant = false) {
        UI.showGroup("hud", instant);
        if (GameMaster.helper.timeEnabled) {
            UI.getPage("time").show(instant);
        } else {
            UI.getPage("time").hide(instant);
        }
    }

    



    public void submitHighscore (UI bt) {
    }

    public void submitTime (UI bt) {
    }


    /// <summary>
    /// Applies the reward for floor level 1 to 10; other values change nothing. Bonus spawns are
    /// added to the saved list each time a level is applied. Bomb and horn limits step up at later
    /// levels, and levels 2, 3, 4 and 5 also unlock mission keys.
    /// </summary>
    public static void unlockNewFeature (int level) {
        switch (level) {
        case 1://gold
            Master.stats.bonusSpawns.Add(new BonusVO("gold", 475, 1050, .5f));
            break;
        case 2://bomb
            Master.stats.bonusSpawns.Add(new BonusVO("bombs", 700, 1625, .5f));
            Master.stats.mainStats.bomb = 1;
            MissionMaster.unlock("bombs");
            break;
        case 3://potion
            Master.stats.potionTab = true; //show potions tab
            // The potion spawn is added only when the potion stat is already above 0.
            if (Master.stats.mainStats.potion > 0) {
                Master.stats.bonusSpawns.Add(new BonusVO("potion", 700, 1825, .5f));
            }
            MissionMaster.unlock("potions");
            break;
        case 4://boots
            Master.stats.bonusSpawns.Add(new BonusVO("goodies", 825, 3075, .5f));
            MissionMaster.unlock("goodies");
            break;
        case 5://horn
            Master.stats.bonusSpawns.Add(new BonusVO("cor", 1006, 5075, .5f));
            Master.stats.mainStats.hornMin=1;
            Master.stats.mainStats.hornMax=1;
            MissionMaster.unlock("horns");
            break;
        case 6://bomb2
            Master.stats.mainStats.bomb = 2;
            break;
        case 7://horn2
            Master.stats.mainStats.hornMax=2;
            break;
        case 8://hearts
            Master.stats.mainStats.hearts=2;
            break;
        case 9://horn3
            Master.stats.mainStats.hornMax=3;
            break;
        case 10://bomb3
            Master.stats.mainStats.bomb = 3;
            break;

        }
        
    }

   
    /// <summary>
    /// On the first finish, killedBoss and the menu arrows are set; finishedStory is saved and the
    /// rating popup opens, and closeRating continues the flow.
    /// </summary>
    internal void finishedStory () {
        if (!Master.stats.finishedStory) {
            instance.killedBoss=true;
            Master.stats.showArrows=true;
        }
        Master.stats.finishedStory = true;
        StatsCentral.save();
        UI.getPage("pop_rategame").show(false, false);
    }

    /// <summary>
    /// Continues with finishedStory2 after a delay of 20 once the popup is hidden.
    /// </summary>
    public void closeRating (UI bt) {
        UI.getPage("pop_rategame").hide();
        PuppetMaster.WaitToDo(finishedStory2,20,ActiveState.Generic);
    }

    public void rateGame (UI bt) {
        Application.OpenURL("market://details?id=com.norlanex.knightmaretower");
        Debug.LogError(" NOT YET IMPLEMENTED");
        closeRating(bt);
    }

    /// <summary>
    /// Repeats the first-finish flags, sets the door count to 10, and enters the death flow, so
    /// showDied sees killedBoss.
    /// </summary>
    public void finishedStory2 () {
        if (!Master.stats.finishedStory) {
            instance.killedBoss = true;
            Master.stats.showArrows = true;
        }
        LevelEventMonitor.numDoors=10;
        GameMaster.died();
        Master.stats.finishedStory = true;
    }

    /// <summary>
    /// Confirmation popup with only "areYouSure" buttons usable over the dark background.
    /// </summary>
    public void showUnlock (UI bt = null) {
        Page page = UI.getPage("pop_unlock");
        UI.disableAllButtonsButTag("areYouSure");
        page.show(false, false);
        PuppetMaster.WaitToDo(showUnlock2, 30, ActiveState.Generic);
        showDarkBG();
    }
    void showUnlock2 () {
    }

    /// <summary>
    /// Closes the popup and its background and re-enables every button.
    /// </summary>
    public void hideUnlock (UI bt) {
        UI.getPage("pop_unlock").hide(false);
        hideDarkBG();
        UI.enableAllButtons();
    }

    public void privacyPolicy (UI bt) {
        Application.OpenURL("http://www.game-site.example/ios/privacypolicy.html");

    }






}
