/*
 * Builds each named scene in code when Engine loads it: Register maps scene names to builders, and
 * each builder starts with BeginScene, which makes a fresh UI camera and UI root for the helpers
 * below to parent objects to. Make, Text, Sprite, Button and Counter create positioned objects
 * with their components, and the larger builders wire components' public fields to one another.
 * The map and battle scenes add the status bar and wait prefab through Shared. The map's
 * more-games panel starts a local server on the first map load and keeps its address for later
 * loads.
 */
using System.Linq;
using AssemblyCSharp;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Builds each scene the scripts load, as the engine loads it from its scene file: the objects,
    /// their components and the public fields the scripts read. Art and clips are blank
    /// placeholders. The user interface is laid out in the pixels of a 1280 x 720 screen, in front
    /// of a camera that fits that layout to the screen, well away from the battlefield, so their
    /// colliders never meet.
    /// </summary>
    public static class Scenes
    {
        /// <summary>Depth of the user interface, far from the battlefield around the origin.</summary>
        public const float UiDepth = -1000;

        /// <summary>The screen the user interface is laid out for.</summary>
        public const float LayoutWidth = 1280, LayoutHeight = 720;

        /// <summary>Base address of the more-games stand-in server; started when first needed.</summary>
        public static string MoreGamesUrl;

        /// <summary>
        /// Both fields are set by BeginScene for the scene being built, so every builder must call
        /// it first; otherwise objects would attach to the root left from an earlier build.
        /// </summary>
        private static GameObject ui;
        private static Camera uiCamera;

        /// <summary>Registers a builder for every scene the scripts load.</summary>
        public static void Register()
        {
            Engine.RegisterScene("LoadingLevel", BuildLoading);
            Engine.RegisterScene("IntroLevel", BuildIntro);
            Engine.RegisterScene("MapLevel", BuildMap);
            // The battle scenes are Level0 to Level4. id is copied inside the loop so that each
            // lambda captures its own value; the C# for-loop variable is shared, and every builder
            // would otherwise see 5.
            for (int i = 0; i < 5; i++)
            {
                int id = i;
                Engine.RegisterScene("Level" + id, () => BuildBattle(id));
            }
        }

        private static void BeginScene()
        {
            var camera = new GameObject("UICamera");
            // The camera sits 100 units in front of the UI root, on the side away from the
            // battlefield.
            camera.transform.position = new Vector3(0, 0, UiDepth - 100);
            // For example, at 1280 x 720 the size is max(720, 1280 * 720 / 1280) / 2 = 360. At
            // 1024 x 768, 1280 * 768 / 1024 = 960 wins, giving 480, so all 1280 layout pixels fit
            // across.
            uiCamera = camera.AddComponent<Camera>();
            // The whole layout shows: its height fills the screen, or its width a narrower one.
            uiCamera.orthographicSize = Mathf.Max(LayoutHeight, LayoutWidth * Screen.height / Screen.width) / 2;
            ui = new GameObject("UI");
            ui.transform.position = new Vector3(0, 0, UiDepth);
        }

        private static GameObject Make(string name, GameObject parent, float x, float y)
        {
            var go = new GameObject(name);
            // A null parent leaves the object at the scene root. The position is local, so x and y
            // are offsets from the parent and z equals the parent's depth.
            go.transform.parent = parent == null ? null : parent.transform;
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        private static tk2dTextMesh Text(string name, GameObject parent, float x, float y, string text)
        {
            var mesh = Make(name, parent, x, y).AddComponent<tk2dTextMesh>();
            mesh.text = text;
            return mesh;
        }

        private static T Sprite<T>(string name, GameObject parent, float x, float y, string sprite) where T : tk2dBaseSprite
        {
            var component = Make(name, parent, x, y).AddComponent<T>();
            component.SetSprite(sprite);
            return component;
        }

        private static tk2dUIItem Button(string name, GameObject parent, float x, float y)
        {
            var go = Make(name, parent, x, y);
            // This gives the button a 100 x 40 area in layout pixels, 10 deep.
            go.AddComponent<BoxCollider>().size = new Vector3(100, 40, 10);
            return go.AddComponent<tk2dUIItem>();
        }

        /// <summary>A text whose number counts up when a result window shows it.</summary>
        private static tk2dTextMesh Counter(string name, GameObject parent, float x, float y)
        {
            var mesh = Text(name, parent, x, y, string.Empty);
            // RunningNumbersScript sits on the same object as the text it counts up.
            mesh.gameObject.AddComponent<RunningNumbersScript>();
            return mesh;
        }

        private static void Shared()
        {
            // With a half-height of 360, the status bar sits 30 pixels below the top edge of the
            // layout.
            var bar = Text("StatusBar", ui, 0, 330, string.Empty);
            bar.gameObject.AddComponent<StatusBar>().Text = bar;
            // The wait prefab carries LoadingWaitScript and a child text, and SharedObjects keeps
            // it in WaitPrefab.
            var wait = Engine.Prefab("Wait");
            wait.AddComponent<LoadingWaitScript>();
            Text("WaitText", wait, 0, 0, "Loading...");
            new GameObject("SharedObjects").AddComponent<SharedObjects>().WaitPrefab = wait;
        }

        private static void BuildLoading()
        {
            BeginScene();
            new GameObject("Initializer").AddComponent<FirstInitializerScript>().LevelName = "MapLevel";
            var sound = new GameObject("SoundManager");
            sound.AddComponent<AudioSource>();
            sound.AddComponent<SoundManager>().Clips = new[] { new AudioClip("intro"), new AudioClip("battle") };
            new GameObject("IAPManager").AddComponent<IAPManager>();
            Text("LoadingText", ui, 0, 0, "Loading...");
        }

        private static void BuildIntro()
        {
            BeginScene();
            string[] slides =
            {
                "Long ago the valley lived in peace.",
                "Then an army of the dead came down from the mountains.",
                "One warrior took up his sword to stand against it."
            };
            var intro = new GameObject("Intro").AddComponent<IntroController>();
            intro.Objects = new IntroObject[slides.Length];
            for (int i = 0; i < slides.Length; i++)
            {
                // Each slide has no parent and starts 2000 layout pixels left of centre, off
                // screen. Its Position is its index, 0 to 2.
                var slide = Make("Slide", null, -2000, 250);
                intro.Objects[i] = slide.AddComponent<IntroObject>();
                intro.Objects[i].Position = i;
                Text("SlideText", slide, 0, 0, slides[i]);
            }
            // The clicker's collider is widened to the whole 1280 x 720 layout, so a touch
            // anywhere in the layout lands on it.
            intro.Clicker = Button("Clicker", ui, 0, 0);
            intro.Clicker.GetComponent<BoxCollider>().size = new Vector3(LayoutWidth, LayoutHeight, 10);
        }

        private static void BuildMap()
        {
            BeginScene();
            Shared();
            var map = new GameObject("Map").AddComponent<MapLevelController>();
            map.window = BuildShop();
            map.ShowShopButton = Button("ShopButton", ui, -560, -300);
            // Level buttons start inactive, so commands cannot find them until a script activates
            // them. Each lock text sits 30 pixels above the Level0, Level2 or Level4 button at the
            // same x.
            var levels = new tk2dUIItem[5];
            float[,] places = { { -100, 100 }, { -400, 0 }, { 100, -50 }, { -250, -150 }, { 350, 150 } };
            for (int i = 0; i < 5; i++)
            {
                levels[i] = Button("Level" + i + "Button", ui, places[i, 0], places[i, 1]);
                levels[i].gameObject.SetActive(false);
            }
            map.Level0Button = levels[0];
            map.Level1Button = levels[1];
            map.Level2Button = levels[2];
            map.Level3Button = levels[3];
            map.Level4Button = levels[4];
            map.FreeGemsButton = Button("FreeGemsButton", ui, -400, 300);
            map.FreeGemsButton1 = Button("FreeGemsButton1", ui, 400, 300);
            map.RatingButton = Button("RatingButton", ui, -300, -300);
            // The field name and the object name differ: commands address this button as
            // AchievementsButton.
            map.AchievmentButton = Button("AchievementsButton", ui, -180, -300);
            map.MinLevel0 = Text("Location1Lock", ui, -100, 130, "Opens at level 5").gameObject;
            map.MinLevel1 = Text("Location2Lock", ui, 100, -20, "Opens at level 15").gameObject;
            map.MinLevel2 = Text("Location3Lock", ui, 350, 180, "Opens at level 30").gameObject;

            var sound = Button("SoundButton", ui, 560, 300);
            Sprite<tk2dSlicedSprite>("SoundSprite", sound.gameObject, 0, 0, "sound-on");
            sound.gameObject.AddComponent<SoundButtonScript>();

            // The more-games panel's open button needs the ui root set by BeginScene above.
            BuildMoreGames();
        }

        private static ShopWeaponDialogWindow BuildShop()
        {
            var windowObject = Make("ShopWindow", ui, 0, 0);
            // The window and every scroll share one current sprite and one next sprite, so all
            // tabs draw into the same two pictures.
            var currentSprite = Sprite<tk2dSprite>("CurrentItem", windowObject, 150, 150, "blunt01");
            var nextSprite = Sprite<tk2dSprite>("NextItem", windowObject, 350, 150, "blunt01");

            // The seven stat texts are stacked 30 pixels apart, from y 60 down to -120.
            string[] stats = { "LevelTextMesh", "DamageTextMesh", "HealthTextMesh", "ManaTextMesh", "HealthCountTextMesh", "ManaCountTextMesh", "ExpToLevelTextMesh" };
            for (int i = 0; i < stats.Length; i++)
            {
                Text(stats[i], windowObject, 150, 60 - 30 * i, string.Empty);
            }

            var preview = Make("HeroPreview", windowObject, 300, -50);
            var equipment = preview.AddComponent<EquipmentSetter>();
            // Hand and shield sit one unit on either side of the preview. Weapon prefabs and
            // shield materials follow catalogue order, so index k matches the k-th weapon or
            // shield header.
            equipment.Hand = Make("Hand", preview, 1, 0);
            equipment.Shield = Make("Shield", preview, -1, 0);
            equipment.Shield.AddComponent<Renderer>();
            equipment.Weapons = WeaponInformation.Weapons.Select(w => Engine.Prefab(w.Header)).ToArray();
            equipment.ShieldMaterials = ShieldInformation.Shields.Select(s => new Material(s.Header)).ToArray();

            // The index type ties together a tab, its scroll, its catalogue row and
            // ShopItemsScroll.Type: 0 is weapons, 1 shields, 2 potions and 3 treasures.
            string[] names = { "Weapons", "Shields", "Potions", "Treasures" };
            string[][] catalogue =
            {
                WeaponInformation.Weapons.Select(w => w.Header).ToArray(),
                ShieldInformation.Shields.Select(s => s.Header).ToArray(),
                PotionInformation.Potions.Select(p => p.Header).ToArray(),
                TreasuresInformation.Treasures.Select(t => t.Header).ToArray()
            };
            var tabs = new tk2dUIItem[names.Length];
            var scrolls = new ShopItemsScroll[names.Length];
            for (int type = 0; type < names.Length; type++)
            {
                // Tabs run 130 pixels apart from x -500 (-500, -370, -240, -110). The tab sprite
                // name is the lower-case tab name plus -off, such as weapons-off.
                tabs[type] = Button(names[type], windowObject, -500 + 130 * type, 300);
                Sprite<tk2dSprite>(names[type] + "Tab", tabs[type].gameObject, 0, 0, names[type].ToLower() + "-off");

                // The scroll object shares its tab's name but carries no tk2dUIItem, so a click
                // with that name reaches the tab button.
                var scrollObject = Make(names[type], windowObject, -270, -113);
                var scroll = scrollObject.AddComponent<ShopItemsScroll>();
                scroll.Type = type;
                scroll.equipment = equipment;
                scroll.CurrentSprite = currentSprite;
                scroll.NextSprite = nextSprite;
                // These buttons and texts sit at local x 770, which is 500 in window coordinates
                // given the scroll's -270 offset.
                scroll.BuyButton = Button(names[type] + "Buy", scrollObject, 770, -150);
                scroll.EquipButton = Button(names[type] + "Equip", scrollObject, 770, -100);
                scroll.NextPrice = Text(names[type] + "NextPrice", scrollObject, 770, 0, string.Empty);
                scroll.NextTitle = Text(names[type] + "NextTitle", scrollObject, 770, 30, string.Empty);
                // Rows step down 40 pixels from local y 380. With the scroll at -113, row 0 lies
                // at 267 in the window and row 3 at 147. Each row object is named by the item's
                // header.
                scroll.Items = catalogue[type].Select((header, k) => ShopItem(header, scrollObject, 380 - 40 * k)).ToArray();
                scrolls[type] = scroll;
            }

            // The window's script is added after its lists', so the lists start first.
            var window = windowObject.AddComponent<ShopWeaponDialogWindow>();
            window.CloseButton = Button("ShopClose", windowObject, 560, 300);
            window.FightButton = Button("Fight", windowObject, 500, -300);
            window.BuySprite = Sprite<tk2dSprite>("BuyPicture", windowObject, 250, 150, "coins-1");
            window.CurrentSprite = currentSprite;
            window.NextSprite = nextSprite;
            window.equipment = equipment;
            window.Tabs = tabs;
            window.Items = scrolls;
            return window;
        }

        private static ListViewItem ShopItem(string header, GameObject parent, float y)
        {
            var go = Make(header, parent, 0, y);
            // The whole 200 x 36 row is the hit area for the row's tk2dUIItem.
            go.AddComponent<BoxCollider>().size = new Vector3(200, 36, 10);
            var item = go.AddComponent<ListViewItem>();
            item.Name = header;
            item.Button = go.AddComponent<tk2dUIItem>();
            // The picture sprite's name is the header itself.
            item.Background = Sprite<tk2dSprite>(header + "Background", go, 0, 0, "window");
            item.Sprite = Sprite<tk2dSprite>(header + "Picture", go, -80, 0, header);
            item.Description = Text(header + "Description", go, -40, 0, string.Empty);
            item.Price = Text(header + "Price", go, 60, 0, string.Empty);
            item.MoneySprite = Sprite<tk2dSprite>(header + "Currency", go, 90, 0, "coin");
            // The equipped mark and the level lock start hidden. The lock's text is a child of the
            // lock sprite, so it hides and shows along with it.
            item.Equipped = Sprite<tk2dSprite>(header + "Equipped", go, 110, 0, "equipped");
            item.Equipped.gameObject.SetActive(false);
            item.MinimumLevel = Sprite<tk2dSprite>(header + "MinimumLevel", go, -100, 0, "lock");
            item.minimumLevelText = Text(header + "MinimumLevelText", item.MinimumLevel.gameObject, 0, 0, string.Empty);
            item.MinimumLevel.gameObject.SetActive(false);
            return item;
        }

        private static void BuildMoreGames()
        {
            // The panel has no parent and sits at (10000, 10000), far outside the layout, so none
            // of it projects on screen.
            var panel = Make("MoreGames", null, 10000, 10000);
            var manager = panel.AddComponent<MoreGamesManager>();
            // The server is started once per process. MoreGamesUrl keeps its base address for
            // every later map load, and the list's file name is appended to it.
            if (MoreGamesUrl == null)
            {
                MoreGamesUrl = MoreGamesServer.Start();
            }
            manager.GamesListUrl = MoreGamesUrl + "android.json";
            manager.CloseButton = Button("MoreGamesClose", panel, 200, 120);
            // The open button belongs to the on-screen UI root, while the close button is a child
            // of the far-off panel.
            manager.OpenButton = Button("MoreGamesButton", ui, 560, -300);
            var area = Make("MoreGamesScroll", panel, 0, 0).AddComponent<tk2dUIScrollableArea>();
            manager.Scrollable = area;
            area.scrollAxes = tk2dUIScrollableArea.Axes.YAxis;
            area.contentContainer = Make("Content", area.gameObject, 0, 100);

            var prefab = Engine.Prefab("MoreGamesItem");
            var item = prefab.AddComponent<MoreGamesItem>();
            // The mesh holds only bounds, 90 x 9 x 1 centred on the origin. The item's texts,
            // picture and button are placed inside that box.
            prefab.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(90, 9, 1)) };
            item.Header = Text("GameHeader", prefab, 0, 2, string.Empty);
            item.Description = Text("GameDescription", prefab, 0, -2, string.Empty);
            item.Sprite = Sprite<tk2dSprite>("GamePicture", prefab, -40, 0, "blank");
            item.DownloadButton = Button("Download", prefab, 40, 0);
            manager.ItemPrefab = prefab;
        }

        private static void BuildBattle(int id)
        {
            BeginScene();
            Shared();
            new GameObject("ObjectsCache").AddComponent<ObjectsCache>();

            // Effect prefabs are made once and shared by the hero and both enemy kinds. The hero
            // gets no DeadFX, and only enemies get the stun effect.
            var healthBar = Engine.Prefab("HealthBar");
            healthBar.AddComponent<HealthBarScript>();
            var blood = Engine.Prefab("BloodFX");
            var dead = Engine.Prefab("DeadFX");
            var burn = Engine.Prefab("BurnFX");
            var stun = Engine.Prefab("StunEffect");

            var spawnerObject = new GameObject("Spawner");
            var spawner = spawnerObject.AddComponent<SpawnerScript>();
            spawner.LevelId = id;
            // Make places children in the x-y plane, so the loop below moves the three points onto
            // the ground (x-z). They end at (-6, 0, 6), (6, 0, 6) and (6, 0, -6).
            spawner.SpawnPoints = new[] { Make("SpawnPoint", spawnerObject, -6, 0), Make("SpawnPoint", spawnerObject, 6, 0), Make("SpawnPoint", spawnerObject, 0, 0) }
                .Select(p => p.transform).ToArray();
            float[,] points = { { -6, 6 }, { 6, 6 }, { 6, -6 } };
            for (int i = 0; i < 3; i++)
            {
                spawner.SpawnPoints[i].localPosition = new Vector3(points[i, 0], 0, points[i, 1]);
            }
            spawner.WeaponPrefabs = new[] { Engine.Prefab("EnemySword"), Engine.Prefab("EnemyAxe") };
            // Skeletons get speed 2 and orcs 1.5, and both are built by Enemy with reach 4.
            spawner.EnemyPrefabs = new[] { Enemy("Skeleton", 2f, healthBar, blood, dead, burn, stun), Enemy("Orc", 1.5f, healthBar, blood, dead, burn, stun) };

            var joystickObject = new GameObject("Joystick");
            // This position is a fraction of the screen, as Commands.ScreenPoint reads it: the
            // stick's centre is 10% across and 15% up, with a 100-pixel inset square centred on
            // it.
            joystickObject.transform.position = new Vector3(0.1f, 0.15f, 0);
            joystickObject.AddComponent<GUITexture>().pixelInset = new Rect(-50, -50, 100, 100);
            var joystick = joystickObject.AddComponent<Joystick>();
            joystick.deadZone = new Vector2(0.1f, 0.1f);

            var attackButton = Sprite<tk2dSprite>("AttackButton", ui, 540, -260, "attack").gameObject;
            attackButton.AddComponent<BoxCollider>().size = new Vector3(120, 120, 10);
            // The attack button is a sprite with a 120 x 120 collider and a MenuButton given this
            // scene's UI camera, which BeginScene set above.
            var menuButton = attackButton.AddComponent<MenuButton>();
            menuButton.cam = uiCamera;

            var hero = new GameObject("Hero");
            // The hero's reach is 5 against the enemies' 4. Each fighter's AttackScript is given
            // the other side's tag.
            var heroHealth = Fighter(hero, "Player", "Enemy", 5, healthBar, blood, null, burn);
            heroHealth.IsPlayer = true;
            var person = hero.AddComponent<PersonController>();
            person.Joystick = joystick;
            person.AttackButton = menuButton;
            spawner.Player = hero.transform;

            var camera = new GameObject("BattleCamera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 12, -10);
            camera.transform.rotation = Quaternion.Euler(45, 0, 0);
            camera.AddComponent<Camera>();
            var moving = camera.AddComponent<MovingCamera>();
            moving.target = hero.transform;
            moving.distance = 10;

            Text("Countdown", ui, 0, 300, "2:00").gameObject.AddComponent<CountdownScript>();

            // The win window and the results window share this one level-up window.
            var levelUpObject = Make("LevelUpWindow", ui, 0, 0);
            var levelUp = levelUpObject.AddComponent<LevelUpDialogWindow>();
            Text("LevelUpTitle", levelUpObject, 0, 100, "Level up!");
            levelUp.Level = Text("NewLevel", levelUpObject, 0, 50, string.Empty);
            levelUp.Message = Text("LevelUpMessage", levelUpObject, 0, 0, string.Empty);
            levelUp.OkButton = Button("LevelUpOk", levelUpObject, 0, -100);

            var winObject = Make("WinWindow", ui, 0, 0);
            var win = winObject.AddComponent<WinDialogWindow>();
            Text("WinTitle", winObject, 0, 150, "Victory!");
            win.MoneyLevel = Counter("WinMoneyLevel", winObject, -100, 80);
            win.MoneyEnemy = Counter("WinMoneyEnemies", winObject, -100, 40);
            win.MoneyTotal = Counter("WinMoneyTotal", winObject, -100, 0);
            win.ExperienceLevel = Counter("WinExperienceLevel", winObject, 100, 80);
            win.ExperienceEnemy = Counter("WinExperienceEnemies", winObject, 100, 40);
            win.ExperienceTotal = Counter("WinExperienceTotal", winObject, 100, 0);
            win.NextButton = Button("WinNext", winObject, 0, -100);
            win.spawner = spawner;
            win.levelDialog = levelUp;
            // The spawner and the win window refer to each other.
            spawner.WinWindow = win;

            // The two LoseDialogWindow objects play different parts: the spawner gets the revive
            // one, and the results one is reached only through the revive window's nextWindow.
            var resultsObject = Make("LoseWindowResults", ui, 0, 0);
            var results = resultsObject.AddComponent<LoseDialogWindow>();
            Text("LoseTitle", resultsObject, 0, 150, "Defeat");
            results.Money = Counter("LoseMoney", resultsObject, -100, 40);
            results.Experience = Counter("LoseExperience", resultsObject, 100, 40);
            results.NextButton = Button("LoseNext", resultsObject, 0, -100);
            results.spawner = spawner;
            results.playerHealth = heroHealth;
            results.levelDialog = levelUp;

            var reviveObject = Make("LoseWindowRevive", ui, 0, 0);
            var revive = reviveObject.AddComponent<LoseDialogWindow>();
            Text("ReviveTitle", reviveObject, 0, 100, "Revive the hero?");
            revive.ReviveButton = Button("Revive", reviveObject, -100, -100);
            revive.GiveUpButton = Button("GiveUp", reviveObject, 100, -100);
            revive.nextWindow = results;
            revive.spawner = spawner;
            revive.playerHealth = heroHealth;
            spawner.ReviveWindow = revive;

            var shopObject = Make("InGameShop", ui, 0, 0);
            var shop = shopObject.AddComponent<AssemblyCSharp.InGameShopWindow>();
            shop.CloseButton = Button("InGameShopClose", shopObject, 250, 150);
            // There are four store rows, 50 pixels apart from y 100 down to -50. Each Id is a
            // fixed prefix plus the product name, and each buy button is named Buy plus the
            // product.
            string[] products = { "coins0", "gems00", "coins1", "gems1" };
            for (int i = 0; i < products.Length; i++)
            {
                var row = Make("InGameItem" + i, shopObject, 0, 100 - 50 * i);
                var item = row.AddComponent<InGameShopItem>();
                item.Id = "com.pririrex.warrior." + products[i];
                item.Title = Text(products[i] + "Title", row, -150, 0, string.Empty);
                item.Price = Text(products[i] + "Price", row, 0, 0, string.Empty);
                item.BuyButton = Button("Buy" + products[i], row, 150, 0);
            }
            // ShowInGameShopScript is added to the button object in the top-left corner of the
            // layout.
            Button("InGameShopButton", ui, -560, 300).gameObject.AddComponent<ShowInGameShopScript>();
        }

        /// <summary>What the hero and the enemies share: a body, an animator, health and a reach that strikes the other side.</summary>
        private static HealthScript Fighter(GameObject go, string tag, string enemyTag, float reach, GameObject healthBar, GameObject blood, GameObject dead, GameObject burn)
        {
            go.tag = tag;
            // The body's centre is raised one unit. The trigger below matches it: 2 tall, reach
            // wide and deep, centred one unit up.
            go.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
            go.AddComponent<Animator>();
            var health = go.AddComponent<HealthScript>();
            health.HealthBarPref = healthBar;
            health.BloodFX = blood;
            health.DeadFX = dead;
            health.BurnFX = burn;
            // EnemyTag holds the other side's tag: Enemy for the hero and Player for enemies.
            go.AddComponent<AttackScript>().EnemyTag = enemyTag;
            var trigger = go.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.center = new Vector3(0, 1, 0);
            trigger.size = new Vector3(reach, 2, reach);
            return health;
        }

        private static GameObject Enemy(string name, float speed, GameObject healthBar, GameObject blood, GameObject dead, GameObject burn, GameObject stun)
        {
            // StrikeClip sends AttackComplete(1) once the Animator added by Fighter has held
            // IsAttack for the clip length.
            var enemy = Engine.Prefab(name);
            Fighter(enemy, "Enemy", "Player", 4, healthBar, blood, dead, burn);
            var script = enemy.AddComponent<EnemyScript>();
            script.Speed = speed;
            script.StunEffect = stun;
            enemy.AddComponent<StrikeClip>();
            return enemy;
        }
    }
}
