// MainScene: the main menu (car preview, level list, settings, paint, shop, unlock dialog).
using UnityEngine;

public static partial class Scenes
{
    /// <summary>A clickable NGUI button: collider, sprite (its tween target) and UIButton, or a UIButton subclass T.</summary>
    static T Btn<T>(GameObject parent, string name) where T : UIButton
    {
        // T must derive from UIButton. For example, Btn<ButtonControlMode> gives the same collider
        // and sprite with that subclass in place of a plain UIButton.
        return Make(parent, name, typeof(BoxCollider), typeof(UISprite), typeof(T)).GetComponent<T>();
    }
    /// <summary>
    /// A shorthand for a plain UIButton.
    /// </summary>
    static UIButton Btn(GameObject parent, string name) { return Btn<UIButton>(parent, name); }

    /// <summary>
    /// Builds every menu layer under one UI Root that carries UIRoot and EasyTouch. The 3D car
    /// preview, its camera, the skin manager and a light are separate scene roots outside that UI
    /// tree.
    /// </summary>
    static void Menu()
    {
        var root = Make(null, "UI Root", typeof(UIRoot), typeof(EasyTouch));

        var main = Make(root, "MainLayer").AddComponent<MainLayer>();
        main.m_titleCN = Make(main.gameObject, "TitleCN");
        main.m_titleEN = Make(main.gameObject, "TitleEN");
        main.spname = Add<UISprite>(main.gameObject, "CarName");
        // MainLayer's button fields take the buttons' GameObjects, not their UIButton components.
        main.m_btnMission = Btn(main.gameObject, "Mission").gameObject;
        main.m_btnPaint = Btn(main.gameObject, "Paint").gameObject;
        main.m_btnShopping = Btn(main.gameObject, "Shop").gameObject;
        main.m_btnSetting = Btn(main.gameObject, "Setting").gameObject;
        main.m_btnClose = Btn(main.gameObject, "Close").gameObject;
        main.m_btnMode = Btn(main.gameObject, "Mode").gameObject;
        main.m_btnLeftArrow = Btn(main.gameObject, "Left").gameObject;
        main.m_btnRightArrow = Btn(main.gameObject, "Right").gameObject;
        main.m_btnRank = Btn(main.gameObject, "Rank").gameObject;
        main.m_btnShare = Btn(main.gameObject, "Share").gameObject;
        main.btnBuy = Btn(main.gameObject, "Buy").gameObject;

        var user = Make(root, "UserID").AddComponent<MainLayerUserID>();
        user._LabelUserID = Add<UILabel>(user.gameObject, "Label");

        var levels = Make(root, "LevelLayer").AddComponent<LevelLayer>();
        levels.m_ButtonPre = Btn(levels.gameObject, "Pre");
        // Only Pre starts inactive; Next and Return stay active.
        levels.m_ButtonPre.gameObject.SetActive(false);
        levels.m_ButtonNext = Btn(levels.gameObject, "Next");
        levels.btnReturn = Btn(levels.gameObject, "Return");
        levels.m_tips = Add<UILabel>(levels.gameObject, "Tips");
        // UIPanel and UIScrollView share one object, and the grid is created as its child.
        levels.m_UIScrollView = Make(levels.gameObject, "ScrollView", typeof(UIPanel), typeof(UIScrollView)).GetComponent<UIScrollView>();
        levels.m_GridObj = Make(levels.m_UIScrollView.gameObject, "Grid", typeof(UIGrid));
        // Each level cell is a button whose LevelButton points back to the cell's own UIButton. It
        // also has three labels and three star sprites, in order Star1 to Star3.
        levels.m_PrefabOfLevel = Prefab(() =>
        {
            var cell = Btn(null, "LevelButton");
            var b = cell.gameObject.AddComponent<LevelButton>();
            b.m_Button = cell;
            b.levelNum = Add<UILabel>(cell.gameObject, "Num");
            b.m_LabelTime = Add<UILabel>(cell.gameObject, "Time");
            b.m_LabelScore = Add<UILabel>(cell.gameObject, "Score");
            b.m_Stars = new[] { Add<UISprite>(cell.gameObject, "Star1"), Add<UISprite>(cell.gameObject, "Star2"), Add<UISprite>(cell.gameObject, "Star3") };
            return cell.gameObject;
        });

        var set = Make(root, "SettingLayer").AddComponent<SettingLayer>();
        set.m_ButtonClose = Btn(set.gameObject, "Close");
        set.m_ButtonSound = Btn(set.gameObject, "Sound");
        set.m_ButtonQuality = Btn(set.gameObject, "Quality");
        set.m_ButtonRestore = Btn(set.gameObject, "Restore");
        // The mask carries only a collider and no sprite.
        set.mask = Make(set.gameObject, "Mask", typeof(BoxCollider));
        // A local helper that makes a ButtonControlMode button with "on" and "text" sprite
        // children. Hand below adds only "on".
        ButtonControlMode Mode(string name) { var b = Btn<ButtonControlMode>(set.gameObject, name); Add<UISprite>(b.gameObject, "on"); Add<UISprite>(b.gameObject, "text"); return b; }
        set.m_ButtonButtons = Mode("Buttons");
        set.m_ButtonTilt = Mode("Tilt");
        set.m_ButtonWheel = Mode("Wheel");
        ButtonControlDirection Hand(string name) { var b = Btn<ButtonControlDirection>(set.gameObject, name); Add<UISprite>(b.gameObject, "on"); return b; }
        set.m_ButtonLeft = Hand("Left");
        set.m_ButtonRight = Hand("Right");

        var paint = Make(root, "PaintLayer").AddComponent<PaintLayer>();
        paint.btnArrowLeft = Btn(paint.gameObject, "Left");
        paint.btnArrowRight = Btn(paint.gameObject, "Right");
        paint.btnReturn = Btn(paint.gameObject, "Return");
        paint.btnSkin1 = Btn(paint.gameObject, "Skin1");
        paint.btnSkin1Lock = Add<UISprite>(paint.btnSkin1.gameObject, "Lock");
        paint.btnSkin2 = Btn(paint.gameObject, "Skin2");
        paint.btnSkin2Lock = Add<UISprite>(paint.btnSkin2.gameObject, "Lock");
        paint.btnSkin3 = Btn(paint.gameObject, "Skin3");
        paint.btnSkin3Lock = Add<UISprite>(paint.btnSkin3.gameObject, "Lock");

        var shop = Make(root, "ShopLayer").AddComponent<ShopLayer>();
        shop.btnReturn = Btn(shop.gameObject, "Return");
        shop.scrollView = Make(shop.gameObject, "ScrollView", typeof(UIPanel), typeof(UIScrollView)).GetComponent<UIScrollView>();
        shop.uiGrid = Make(shop.scrollView.gameObject, "Grid", typeof(UIGrid));
        // Builds one shop page under the grid. Each named item becomes a button with a ShopItem
        // whose spritelock and title are set. Its mask and buy sprites are created but assigned to
        // no field. The page's btns list the buttons in argument order.
        UIButton[] Page(string name, params string[] items)
        {
            var page = Make(shop.uiGrid, name).AddComponent<NGUIShopAdjustLocation>();
            var buttons = System.Array.ConvertAll(items, n =>
            {
                var b = Btn(page.gameObject, n);
                var item = b.gameObject.AddComponent<ShopItem>();
                item.spritelock = Make(b.gameObject, "lock", typeof(UISprite));
                item.title = Make(b.gameObject, "title", typeof(UISprite));
                Make(b.gameObject, "mask", typeof(UISprite));
                Make(b.gameObject, "buy", typeof(UISprite));
                return b;
            });
            page.btns = System.Array.ConvertAll(buttons, b => b.gameObject);
            return buttons;
        }
        // The tuple assignment below maps the returned buttons to shop fields by position, so the
        // item order must match the field order.
        var items = Page("Page1", "Car1", "Car2", "Repair", "Double");
        (shop.btnCar1, shop.btnCar2, shop.btnUnlimitedRepaired, shop.btnDouble) = (items[0], items[1], items[2], items[3]);
        // Page2 reuses items, and its four buttons go to the remaining shop fields in the same
        // way.
        items = Page("Page2", "UnlockAll", "Energy", "RemoveAds", "Skin");
        (shop.btnUnlockAll, shop.btnUnlimitedEnergy, shop.btnRemoveAds, shop.btnSkin) = (items[0], items[1], items[2], items[3]);

        var unlock = Make(root, "UnLockLayer").AddComponent<UnLockLayer>();
        unlock.m_ButtonClose = Btn(unlock.gameObject, "Close");
        unlock.m_ButtonVideo = Btn(unlock.gameObject, "Video");
        unlock.m_ButtonShare = Btn(unlock.gameObject, "Share");
        unlock.m_ButtonBuy = Btn(unlock.gameObject, "Buy");
        // Each offer button's caption is a sprite child named Text.
        unlock.m_SpriteFree = Add<UISprite>(unlock.m_ButtonVideo.gameObject, "Text");
        unlock.m_SpriteShare = Add<UISprite>(unlock.m_ButtonShare.gameObject, "Text");
        unlock.m_SpriteBuy = Add<UISprite>(unlock.m_ButtonBuy.gameObject, "Text");
        unlock.title = Add<UISprite>(unlock.gameObject, "Title");
        unlock.mask = Make(unlock.gameObject, "Mask", typeof(BoxCollider));

        var car3D = Make(null, "ChooseCar3D").AddComponent<ChooseCar3D>();
        // There is a single car model, and both the group array and the render array hold only it.
        var car = Add<MeshRenderer>(car3D.gameObject, "Car1");
        car3D.m_carGroup = new[] { car.transform };
        car3D.curRender = new[] { car };
        // The preview camera targets the ChooseCar3D root, not the car child.
        var cam = Make(null, "ChooseCarCamera", typeof(Camera)).AddComponent<ChooseCarCamera>();
        cam.target = car3D.transform;
        var skins = Make(null, "SkinManager").AddComponent<SkinManager>();
        // Three shaderless skin materials for car 1, told apart by name.
        skins.car1Mat = System.Array.ConvertAll(new[] { "car1skin1", "car1skin2", "car1skin3" }, n => new Material((Shader)null) { name = n });
        Make(null, "Directional Light", typeof(Light));
    }
}
