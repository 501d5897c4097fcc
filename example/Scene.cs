// The engine's part: the game's scene built in code, as the Unity editor would hold it. Each script
// sits on its own object named after its class; each UI object is named after the field that holds
// it. Card prefabs live under the inactive "prefabs" holder. Lists that the scripts fill at start and
// at any later time stay on objects that are always active; the panels that the scripts open and
// close hold the rest. No art: sprites stay blank.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every object here is made through Obj, either directly or through the helpers at the bottom. The
/// helpers fix child order as well as names, because Commands.Find and LabelOf reach children by
/// name or by index. Script names each holder after its class, so a command path can start there,
/// as in "click MachineGame/startButton".
/// </summary>
public static class Scene
{
    /// <summary>
    /// Inactive holder for every card prefab and plain prefab object, so they stay out of the
    /// active hierarchy even though each is itself created active.
    /// </summary>
    static GameObject prefabs;
    /// <summary>
    /// Default parent that List uses when no parent is given.
    /// </summary>
    static GameObject canvas;

    /// <summary>
    /// Program calls Build before PlayerLoop.Load, so every field assigned here is in place before
    /// the loop loads the scene. Order inside matters where a value is reused: the Navigation
    /// panels become parents for the inventory panels, and control.RepairPan is handed on to
    /// ComponetUpManager.
    /// </summary>
    public static void Build()
    {
        // These two must come first, because Card passes prefabs as parent and List falls back to
        // canvas. With a null parent, Obj skips SetParent and the object would be left at the
        // root.
        prefabs = Obj("prefabs", null, false);
        canvas = Obj("Canvas");

        Script<MathGame>();

        Balans balans = Script<Balans>();
        balans.rub = 100000;
        // Each currency's id equals its position in this list, 0 to 4.
        balans.MyValutes = new List<Valutes>
        {
            new Valutes { id = 0, Name = "BTC", course = 230000, diff = 0.00000001 },
            new Valutes { id = 1, Name = "ETH", course = 11500, diff = 0.0000002 },
            new Valutes { id = 2, Name = "LTC", course = 2500, diff = 0.000001 },
            new Valutes { id = 3, Name = "DOGE", course = 0.1, diff = 0.01 },
            new Valutes { id = 4, Name = "SNC", course = 10, diff = 0.0001 },
        };
        balans.allMoneyText = Label("allMoneyText", canvas);
        balans.viewValutesCourse = Label("viewValutesCourse", canvas);
        balans.countBTCToRub = Label("countBTCToRub", canvas);
        // A bare RectTransform on the canvas with no children, empty until a script adds to it.
        balans.listValutePrefsTransform = List("listValutePrefsTransform");
        // The card's Texts become children 0 to 3 in this order: name, balance, sale, buy.
        balans.valutePref = Card("valutePref", "name", "balance", "sale", "buy");

        Navigation navigation = Script<Navigation>();
        // All five Navigation panels start inactive; showAdPan, showEndAdPan and showUniInfoPan
        // are what turn them on.
        navigation.shopPan = Obj("shopPan", canvas, false);
        navigation.invPan = Obj("invPan", canvas, false);
        navigation.adPan = Obj("adPan", canvas, false);
        navigation.endAdPan = Obj("endAdPan", canvas, false);
        // The Text sits inside endAdPan, so showEndAdPan sets the text and then a single SetActive
        // shows both.
        navigation.endAdText = Label("endAdText", navigation.endAdPan);
        navigation.uniInfoPan = Obj("uniInfoPan", canvas, false);
        navigation.uniInfoText = Label("uniInfoText", navigation.uniInfoPan);

        Script<AdsManager>();

        ControlComponent control = Script<ControlComponent>();
        // Ids run from 1 to 6, so an item's id is one more than its index in this list.
        control.ShopComponent = new List<Items>
        {
            new Items { id = 1, itemName = "Блок питания 600W", type = 1, price = 3000, addPower = 600, levelToOpen = 1 },
            new Items { id = 2, itemName = "Мат. плата B250", type = 2, price = 5000, power = 30, addCPU = 1, addRam = 2, addGpu = 2, levelToOpen = 1 },
            new Items { id = 3, itemName = "Процессор G4560", type = 3, price = 6000, power = 55, mhs = 10, levelToOpen = 1 },
            new Items { id = 4, itemName = "Память DDR4 4GB", type = 4, price = 2000, power = 5, mhs = 2, levelToOpen = 1 },
            new Items { id = 5, itemName = "Видеокарта RX 570", type = 5, price = 20000, power = 150, mhs = 50, levelToOpen = 1 },
            new Items { id = 6, itemName = "ASIC S9", type = 6, price = 60000, power = 300, addPower = 400, mhs = 150, levelToOpen = 2 },
        };
        // The lists below start empty but not null, so scripts can Add to them from the start.
        control.InvComponent = new List<Items>();
        control.fermList = new List<Ferms>();
        control.NewJobs = new List<Jobs>();
        control.MyJobs = new List<Jobs>();
        control.timersActions = new List<Timers>();
        control.timersRepairs = new List<Timers>();
        control.actionFerm = new List<ControlFermAction>
        {
            new ControlFermAction { id = 0, name = "Перезагрузка", cost = 500, stateMin = 10, stateMax = 30, timer = 30 },
        };
        control.repairComponent = new List<ControlFermAction>
        {
            new ControlFermAction { id = 0, name = "Ремонт", cost = 40, stateMin = 20, stateMax = 50, timer = 20 },
        };
        control.shopComponentTransform = List("shopComponentTransform");
        control.invComponentTransform = List("invComponentTransform");
        control.invShopComponentTransform = List("invShopComponentTransform");
        control.actionFermTransform = List("actionFermTransform");
        control.repairComponentTransform = List("repairComponentTransform");
        control.repairFermTransform = List("repairFermTransform");
        control.fermsComponentTransform = List("fermsComponentTransform");
        // The add button is made a child of fermsComponentTransform, so that list starts with
        // exactly one child, this button.
        control.addFermGM = LabelledButton("addFermGM", control.fermsComponentTransform.gameObject).gameObject;
        // InfoPanel puts buttons after the frame and six Texts: here buyButton is child 7, while
        // infoPanelInv gets sellButton at 7 and upButton at 8.
        control.infoPanelShop = InfoPanel("infoPanelShop", navigation.shopPan, "buyButton");
        control.infoPanelInv = InfoPanel("infoPanelInv", navigation.invPan, "sellButton", "upButton");
        control.RepairPan = Obj("RepairPan", navigation.invPan, false);
        control.fermPanel = Obj("fermPanel", canvas, false);
        GameObject fermInfo = control.fermInfoPan = Obj("fermInfoPan", canvas, false);
        control.textFermInfoPanValute = Label("textFermInfoPanValute", fermInfo);
        // These four labels have no field; they can only be reached by name under fermInfoPan.
        Label("mhs", fermInfo);
        Label("mining", fermInfo);
        Label("resource", fermInfo);
        Label("power", fermInfo);
        control.startFermButton = LabelledButton("startFermButton", fermInfo);
        // The array keeps this name order, so fermComponent[0] is cpu and fermComponent[5] is
        // miner.
        control.fermComponent = new[] { "cpu", "gpu", "mb", "ps", "ram", "miner" }.Select(n => Label(n, fermInfo).gameObject).ToArray();
        control.costAllRapairFermText = Label("costAllRapairFermText", fermInfo);
        control.fanFerm = Obj("fanFerm", fermInfo);
        // Unlike the other lists, this one sits inside fermInfoPan rather than on the canvas.
        control.fermCompopentTransform = List("fermCompopentTransform", fermInfo);
        control.panYesNo = Obj("panYesNo", canvas, false);
        control.panYesNoText = Label("panYesNoText", control.panYesNo);
        control.itemShopPref = ItemCard("itemShopPref");
        control.itemInvPref = ItemCard("itemInvPref");
        control.itemInvShopPref = PartCard("itemInvShopPref");
        control.itemFermPref = PartCard("itemFermPref");
        control.actionFermPref = Card("actionFermPref", "name", "cost", "effect", "time");
        // Added after the four Texts, so Timer is child 4. Image clamps fillAmount to 0..1 and
        // defaults to 1, so setting 0 makes the timer start empty.
        Obj("Timer", control.actionFermPref).AddComponent<Image>().fillAmount = 0;
        control.fermPref = Card("fermPref", "mhs", "mining", "status", "resource");
        // OnFerm goes on the prefab itself, with thisFerm at 0 and cooling false until a script
        // sets them.
        control.fermPref.AddComponent<OnFerm>();
        control.minerPref = Card("minerPref", "mhs", "mining", "status", "resource");
        control.minerPref.AddComponent<OnFerm>();

        FermManager fermManager = Script<FermManager>();
        fermManager.myRack = new List<Rack>();
        fermManager.racksTransform = List("racksTransform");
        // The button's label is named costMsg, and LabelOf returns it because it is the button's
        // child 0.
        Button addRack = LabelledButton("addRackButton", fermManager.racksTransform.gameObject, "costMsg");
        fermManager.addRackButton = addRack.gameObject;
        fermManager.costMsg = LabelOf(addRack);
        fermManager.rackPref = Card("rackPref", "mhs", "temperature", "power", "status", "ferms", "type");

        ContractManager contracts = Script<ContractManager>();
        contracts.myContract = new List<Contracts>();
        contracts.contractTransform = List("contractTransform");
        // The three Texts are children 0 to 2, and the two Images added below become children 3
        // and 4.
        contracts.contractPref = Card("contractPref", "mhs", "gift", "timeText");
        // OnContract's own Start looks up the ContractManager and hooks it to the Button that Card
        // put on this prefab.
        OnContract card = contracts.contractPref.AddComponent<OnContract>();
        card.progress = Add<Image>("progress", contracts.contractPref);
        card.progressGo = Add<Image>("progressGo", contracts.contractPref);
        // transform.Find matches direct children by name, and here those are the Texts that Card
        // created.
        card.mhs = contracts.contractPref.transform.Find("mhs").GetComponent<Text>();
        card.gift = contracts.contractPref.transform.Find("gift").GetComponent<Text>();
        card.timeText = contracts.contractPref.transform.Find("timeText").GetComponent<Text>();
        contracts.infoContractPan = Obj("infoContractPan", canvas, false);
        contracts.mhsText = Label("mhsText", contracts.infoContractPan);
        contracts.giftText = Label("giftText", contracts.infoContractPan);
        contracts.timeText = Label("timeText", contracts.infoContractPan);
        contracts.buttonControl = LabelledButton("buttonControl", canvas);
        contracts.fermTransform = List("fermTransform");
        // A second object named fermPref, also under prefabs. Commands.Find takes the first match
        // for a path's first name, and transform.Find under prefabs also returns only one match.
        // Reaching this one by path therefore needs its child number under prefabs.
        contracts.fermPref = Card("fermPref", "mhs", "note");
        contracts.addFermPan = Obj("addFermPan", canvas, false);
        contracts.addFermTransform = List("addFermTransform", contracts.addFermPan);
        contracts.addFermPref = Card("addFermPref", "mhs", "note");

        OnlineShop onlineShop = Script<OnlineShop>();
        onlineShop.onlineItems = new List<OnlineItemsClass>();
        onlineShop.boxTransform = List("boxTransform");
        // A plain object, not a Card, so the root has no Button; clicks go to the buttonAction
        // child.
        onlineShop.boxPref = Obj("boxPref", prefabs);
        OnBox box = onlineShop.boxPref.AddComponent<OnBox>();
        box.data = Label("data", onlineShop.boxPref);
        box.type = Add<Image>("type", onlineShop.boxPref);
        // Naming the label buttonActionText keeps it as child 0, which is what LabelOf reads on
        // the next line.
        box.buttonAction = LabelledButton("buttonAction", onlineShop.boxPref, "buttonActionText");
        box.buttonActionText = LabelOf(box.buttonAction);

        DataMining dataMining = Script<DataMining>();
        dataMining.dmItems = new List<DataMiningClass>();
        // An empty array rather than null.
        dataMining.dmGO = new GameObject[0];
        dataMining.dmTransform = List("dmTransform");
        dataMining.dmPref = Obj("dmPref", prefabs);
        OnDM dm = dataMining.dmPref.AddComponent<OnDM>();
        dm.timer = Add<Image>("timer", dataMining.dmPref);
        dm.val = Label("val", dataMining.dmPref);
        dm.timeCost = Label("timeCost", dataMining.dmPref);
        dm.buttonAction = LabelledButton("buttonAction", dataMining.dmPref, "buttonActionText");
        dm.buttonActionText = LabelOf(dm.buttonAction);

        CheckPay checkPay = Script<CheckPay>();
        // The bill panel starts inactive, while electroBox stays on the canvas outside it and so
        // is visible from the start.
        GameObject bill = checkPay.thisPanel = Obj("thisPanel", canvas, false);
        checkPay.electroBox = Label("electroBox", canvas);
        checkPay.electroBalansText = Label("electroBalansText", bill);
        checkPay.electroOldText = Label("electroOldText", bill);
        checkPay.electroNewText = Label("electroNewText", bill);
        checkPay.paySecText = Label("paySecText", bill);
        checkPay.costKText = Label("costKText", bill);
        checkPay.fineText = Label("fineText", bill);
        checkPay.countPayText = Label("countPayText", bill);
        checkPay.cancellButton = LabelledButton("cancellButton", bill);

        ComponetUpManager up = Script<ComponetUpManager>();
        up.upPan = Obj("upPan", navigation.invPan, false);
        // The same object as control.RepairPan, under invPan, so both scripts act on one panel.
        up.repairPan = control.RepairPan;
        up.typeUp = Label("typeUp", up.upPan);
        // sectorsText[i] is the Text named "sector" + i, for i from 0 to 3.
        up.sectorsText = Enumerable.Range(0, 4).Select(i => Label("sector" + i, up.upPan)).ToArray();
        // Commands' set tries Slider before Scrollbar, so "set upPan/turboScr 0.5" reaches this
        // Scrollbar through the fallback branch.
        up.turboScr = Add<Scrollbar>("turboScr", up.upPan);
        up.statMhs = Add<Image>("statMhs", up.upPan);
        up.statPower = Add<Image>("statPower", up.upPan);
        up.statState = Add<Image>("statState", up.upPan);
        up.statLevel = Add<Image>("statLevel", up.upPan);
        up.powerImg = Add<Image>("powerImg", up.upPan);

        Script<StateManager>();

        TradeManager trade = Script<TradeManager>();
        trade.tradePan = Obj("tradePan", canvas, false);
        trade.textTradeValute = Label("textTradeValute", trade.tradePan);
        trade.inValuteText = Label("inValuteText", trade.tradePan);
        trade.outValuteText = Label("outValuteText", trade.tradePan);
        // "set sliderTrade 0.5" takes the Slider branch of Commands' set; the path works because
        // the first name is searched across the whole scene.
        trade.sliderTrade = Add<Slider>("sliderTrade", trade.tradePan);

        MachineGame machine = Script<MachineGame>();
        machine.valuteText = Label("valuteText", machine.gameObject);
        machine.valuteBalans = Label("valuteBalans", machine.gameObject);
        machine.betText = Label("betText", machine.gameObject);
        machine.result = Label("result", machine.gameObject);
        machine.loading = Add<Image>("loading", machine.gameObject);
        machine.startButton = LabelledButton("startButton", machine.gameObject);

        HackManager hack = Script<HackManager>();
        hack.needCount = 3;
        hack.timerTime = 15;
        hack.mainPan = Obj("mainPan", canvas, false);
        // preHackPan is active but sits inside the inactive mainPan, while hackPan and resultPan
        // start inactive.
        hack.preHackPan = Obj("preHackPan", hack.mainPan);
        hack.preHackText = Label("preHackText", hack.preHackPan);
        hack.hackPan = Obj("hackPan", hack.mainPan, false);
        hack.rightText = Label("rightText", hack.hackPan);
        hack.timerText = Label("timerText", hack.hackPan);
        hack.countText = Label("countText", hack.hackPan);
        // bitText[i] is named "bit" + i, for 18 labels from bit0 to bit17.
        hack.bitText = Enumerable.Range(0, 18).Select(i => Label("bit" + i, hack.hackPan)).ToArray();
        foreach (Text bit in hack.bitText)
        {
            // Commands' click throws "no button" for an object without a Button, so each bit gets
            // one to make it clickable by path.
            bit.gameObject.AddComponent<Button>();
        }
        hack.resultPan = Obj("resultPan", hack.mainPan, false);
        Label("resultText", hack.resultPan);
        hack.resultButton = LabelledButton("resultButton", hack.resultPan);

        // IventManager gets the same mainPan object as HackManager.
        Script<IventManager>().hackPan = hack.mainPan;

        SpinAction spin = Script<SpinAction>();
        spin.spin = Obj("spin", spin.gameObject);
        // In this engine AddTorque only adds to angularVelocity, and nothing slows it down
        // afterwards.
        spin.spin.AddComponent<Rigidbody>();
        spin.dirText = Label("dirText", spin.gameObject);
        spin.coinText = Label("coinText", spin.gameObject);
        spin.statImage = Add<Image>("statImage", spin.gameObject);

        TaxManager tax = Script<TaxManager>();
        tax.needCount = 10;
        tax.spawn = Obj("spawn", tax.gameObject);
        tax.taxPref = Obj("taxPref", prefabs);
        tax.taxPref.AddComponent<BoxCollider2D>();
        tax.taxPref.AddComponent<OnTax>();
        // The yes block's OnBlock has type true and the no block's has type false, which pairs
        // with the bool on OnTax.
        tax.yesBlock = Block("yesBlock", tax, true);
        tax.noBlock = Block("noBlock", tax, false);

        AudioControl audio = Script<AudioControl>();
        audio.statusMusic = true;
        // The AudioSource reports isPlaying false until something calls Play.
        audio.gameObject.AddComponent<AudioSource>();

        Script<settingsAction>();

        SimpleObjectPool pool = Script<SimpleObjectPool>();
        pool.prefab = Card("prefab", "nameLabel", "priceText");
        SampleButton sample = pool.prefab.AddComponent<SampleButton>();
        // This is the Button that Card put on the prefab; SampleButton.Setup clears its listeners
        // and adds a new one on each use.
        sample.buttonComponent = pool.prefab.GetComponent<Button>();
        // nameLabel and priceText are children 0 and 1, and iconImage, added below, is child 2.
        sample.nameLabel = pool.prefab.transform.Find("nameLabel").GetComponent<Text>();
        sample.priceText = pool.prefab.transform.Find("priceText").GetComponent<Text>();
        sample.iconImage = Add<Image>("iconImage", pool.prefab);
        // Both panels are shared by all three lists; infoItemPanClear starts visible and
        // infoItemPan starts hidden.
        GameObject infoItemPanClear = Obj("infoItemPanClear", canvas);
        GameObject infoItemPan = Obj("infoItemPan", canvas, false);
        ShopScrollList shop = ScrollList("ShopScrollList", pool, infoItemPanClear, infoItemPan);
        shop.isShop = true;
        shop.itemList.Add(new Item { itemName = "GTX 1060", power = 120, state = 100, type = 5, price = 15 });
        shop.itemList.Add(new Item { itemName = "Блок питания 500W", power = 500, state = 100, type = 1, price = 5 });
        ShopScrollList inventory = ScrollList("otherShop", pool, infoItemPanClear, infoItemPan);
        inventory.isInv = true;
        inventory.itemList.Add(new Item { itemName = "DDR4 8GB", power = 5, state = 80, type = 4, price = 8 });
        ShopScrollList ferm = ScrollList("fermComp", pool, infoItemPanClear, infoItemPan);
        ferm.isFerm = true;
        ferm.itemList.Add(new Item { itemName = "Core i5", power = 65, state = 90, type = 3, price = 10 });
        // shop and inventory point at each other, while ferm points at inventory with no link
        // back.
        shop.otherShop = inventory;
        inventory.otherShop = shop;
        ferm.otherShop = inventory;
        // The chained assignments give shop and inventory the same Text and Button objects; ferm
        // is not given these fields here.
        shop.nameOfComponet = inventory.nameOfComponet = Label("nameOfComponet", infoItemPan);
        shop.powerOfComponent = inventory.powerOfComponent = Label("powerOfComponent", infoItemPan);
        shop.stateOfComponet = inventory.stateOfComponet = Label("stateOfComponet", infoItemPan);
        shop.priceOfComponet = inventory.priceOfComponet = Label("priceOfComponet", infoItemPan);
        shop.buyComponent = inventory.buyComponent = LabelledButton("buyComponent", infoItemPan);

        roomManager room = Script<roomManager>();
        room.fan1 = Obj("fan1", room.gameObject);
        room.fan2 = Obj("fan2", room.gameObject);

        OnLine line = Script<OnLine>();
        line.panUp = Obj("panUp");
        line.panUp.transform.localPosition = new Vector3(0, 100, 0);
        line.panDown = Obj("panDown");
        line.panDown.transform.localPosition = new Vector3(0, -100, 0);
        // OnLine's own object starts at panUp's local position, (0, 100, 0), with panDown 200
        // units below at y = -100.
        line.transform.localPosition = line.panUp.transform.localPosition;

        moveText ticker = Script<moveText>();
        ticker.speed = -0.05f;
        ticker.start = 10;
        // The starting x of 10 matches the start value set above.
        ticker.transform.position = new Vector3(10, 0, 0);

        Scroller scroller = Script<Scroller>();
        scroller.panCount = 3;
        scroller.panPrefab = Obj("panPrefab", prefabs);

        Script<ExpControl>().gameObject.AddComponent<Image>();
    }

    /// <summary>
    /// SetActive runs after parenting. An object created with active true under an inactive parent
    /// is still hidden in the hierarchy. Passing false to SetParent keeps the local position values
    /// instead of the world position.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    /// <summary>
    /// The holder is a root object named after the class, for example "Balans", and is always
    /// active.
    /// </summary>
    static T Script<T>() where T : MonoBehaviour, new() => Obj(typeof(T).Name).AddComponent<T>();

    static Text Label(string name, GameObject parent) => Add<Text>(name, parent);

    /// <summary>
    /// The cast throws if the object's transform is not a RectTransform. Lists default to the
    /// canvas.
    /// </summary>
    static RectTransform List(string name, GameObject parent = null) => (RectTransform)Obj(name, parent ?? canvas).transform;

    static Button LabelledButton(string name, GameObject parent, string label = "text")
    {
        // The label is added straight after the button, so it is always child 0, which LabelOf
        // depends on.
        Button button = Add<Button>(name, parent);
        Label(label, button.gameObject);
        return button;
    }

    /// <summary>
    /// Reads child 0, so it only works on buttons made by LabelledButton before any other child is
    /// added.
    /// </summary>
    static Text LabelOf(Button button) => button.transform.GetChild(0).GetComponent<Text>();

    /// <summary>
    /// A card prefab: a Button with the named Texts, in that order.
    /// </summary>
    static GameObject Card(string name, params string[] texts)
    {
        // The Button sits on the card root, and each named Text becomes the next child in argument
        // order.
        GameObject card = Add<Button>(name, prefabs).gameObject;
        foreach (string text in texts)
        {
            Label(text, card);
        }
        return card;
    }

    /// <summary>
    /// A shop or inventory card: tinted by level, with its icon in the child "Image".
    /// </summary>
    static GameObject ItemCard(string name)
    {
        // Card is called with no Texts, so "Image" is child 0 and "label" is child 1, and the tint
        // Image sits on the card itself.
        GameObject card = Card(name);
        card.AddComponent<Image>();
        Add<Image>("Image", card);
        Label("label", card);
        return card;
    }

    /// <summary>
    /// A part card of a ferm or of the install list: child 0 is the tinted frame holding the icon,
    /// then the type, name, power and resource Texts.
    /// </summary>
    static GameObject PartCard(string name)
    {
        GameObject card = Card(name);
        // The frame is child 0 with the icon inside it, followed by type, name, mhs and state at
        // children 1 to 4.
        Add<Image>("icon", Add<Image>("frame", card).gameObject);
        foreach (string text in new[] { "type", "name", "mhs", "state" })
        {
            Label(text, card);
        }
        return card;
    }

    /// <summary>
    /// An info panel: child 0 is the frame holding the icon, then six Texts in the order the code
    /// numbers them, then its buttons.
    /// </summary>
    static GameObject InfoPanel(string name, GameObject parent, params string[] buttons)
    {
        GameObject panel = Obj(name, parent);
        // The frame is child 0, the six Texts are children 1 to 6, and any buttons follow from
        // child 7.
        Add<Image>("icon", Add<Image>("frame", panel).gameObject);
        foreach (string text in new[] { "name", "type", "mhs", "state", "power", "price" })
        {
            Label(text, panel);
        }
        foreach (string button in buttons)
        {
            LabelledButton(button, panel);
        }
        return panel;
    }

    static BoxCollider2D Block(string name, TaxManager tax, bool type)
    {
        // Each block is a child of the tax holder, carrying both the collider and an OnBlock that
        // points back to the TaxManager.
        BoxCollider2D block = Add<BoxCollider2D>(name, tax.gameObject);
        OnBlock onBlock = block.gameObject.AddComponent<OnBlock>();
        onBlock.taxManager = tax;
        onBlock.type = type;
        return block;
    }

    static ShopScrollList ScrollList(string name, SimpleObjectPool pool, GameObject infoItemPanClear, GameObject infoItemPan)
    {
        ShopScrollList list = Obj(name).AddComponent<ShopScrollList>();
        // The list starts empty so Build can add items. Its contentPanel is a child of the list's
        // own object rather than of the canvas.
        list.itemList = new List<Item>();
        list.contentPanel = List("contentPanel", list.gameObject);
        list.buttonObjectPool = pool;
        list.infoItemPanClear = infoItemPanClear;
        list.infoItemPan = infoItemPan;
        return list;
    }
}
