// The part that Unity plays, for the example and the tests: the game's scene built in code with the
// serialized fields that the scene file would hold (the art is blank placeholders), and the
// physics that ends the hero's jumps, since the Rigidbody2D stand-in simulates nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameScene
{
    public const float FrameTime = .02f;
    public GameController game;
    public HeroController hero;
    public PlataformController plataformas;
    public ReSkinHero skins;
    public NewTrailEffect trail;
    public LogoIntro logo;
    public MyGPGS gpgs;
    public ParallaxSystem parallax;
    public GameObject floor, carrot;
    public MonoBehaviour[] scripts;
    readonly List<GameObject> roots = new List<GameObject>();

    public GameScene()
    {
        game = Add<GameController>("GameController");
        game.ui = Obj("UI");
        game.ui.AddComponent<Animator>();
        game.uiAnimatorTransitioner = Add<Animator>("Transitioner");
        game.rightWalls = new List<Transform>();
        game.leftWalls = new List<Transform>();
        for (int i = 0; i < 3; i++)
        {
            game.rightWalls.Add(Obj("RightWall" + i).transform);
            game.leftWalls.Add(Obj("LeftWall" + i).transform);
        }
        game.scoreLabel = Add<Text>("ScoreLabel");
        game.timeAttackLAbel = Add<Text>("TimeAttackLabel");
        game.prefabMessage = new GameObject("Message");
        game.prefabMessage.AddComponent<RectTransform>();
        game.prefabMessage.AddComponent<Text>();
        game.prefabMessage.AddComponent<Animator>().Play("Inactive");
        game.floatingMessageArea = Obj("FloatingMessages").transform;
        game.cenouraFiller = Add<Image>("CenouraFiller");
        game.cenouraFiller.fillAmount = 0;
        game.custoDeRes = 1;
        game.dressingRoomPrefab = Hidden("DressingRoom");
        game.deathMenuScoreText = Add<Text>("DeathMenuScore");
        game.txtCenouras = Add<Text>("TxtCenouras");
        game.txtPayCenouras = Add<Text>("TxtPayCenouras");
        game.whatchAd = Add<CanvasGroup>("WatchAdButton");
        game.iapWindow = Window("IapWindow");
        game.btnPayCarrots = Add<Button>("PayCarrotsButton");
        game.btnPayCarrots.gameObject.AddComponent<CanvasGroup>();

        GameObject h = Obj("Hero");
        h.transform.position = new Vector3(-1.35f, -2.4f, 0);
        h.AddComponent<Rigidbody2D>();
        h.AddComponent<BoxCollider2D>();
        Animator heroAc = h.AddComponent<Animator>();
        hero = h.AddComponent<HeroController>();
        hero.heroAc = heroAc;
        hero.landingParticles = Add<ParticleSystem>("LandingParticles");
        hero.bloodParticles = Add<ParticleSystem>("BloodParticles");
        hero.layerMaskForGrounded = 1 << 10;
        hero.scoreLabelAC = game.scoreLabel.gameObject.AddComponent<Animator>();
        hero.tapToContinue = Hidden("TapToContinue");
        hero.bloodSplatter = Add<Animator>("BloodSplatter");
        hero.xplosion = Add<Animator>("Explosion");

        // Platforms 2 apart, x ±2.85: the box collider, 1.5 inwards, is under a hero at x ±1.35.
        plataformas = Add<PlataformController>("Plataformas");
        plataformas.numPlataforms = 30;
        plataformas.plataformDistance = 2;
        plataformas.offsetHorizontalPlataforma = 2.85f;
        plataformas.plataformsSprites = new List<Sprite> { new Sprite(), new Sprite() };
        plataformas.prefabTimer = new GameObject("Timer");
        Obj("ImgTimer", plataformas.prefabTimer.transform).AddComponent<Image>();

        floor = Obj("Base");
        floor.tag = "base";
        floor.transform.position = new Vector3(0, -2.9f, 0);
        floor.AddComponent<BoxCollider2D>().size = new Vector2(6, 1);

        GameObject cam = Obj("Main Camera");
        cam.transform.position = new Vector3(0, -1.5f, -10);
        cam.AddComponent<Camera>();
        CamReseter camReseter = cam.AddComponent<CamReseter>();
        camReseter.target = h.transform;
        camReseter.bgColors = new List<Color> { new Color(.4f, .7f, .9f), new Color(.9f, .6f, .4f), new Color(.5f, .8f, .5f) };

        SaveControl save = Add<SaveControl>("SaveControl");
        save.numHighScores = 5;
        game.highScoreBox = Enumerable.Range(0, save.numHighScores).Select(i => Add<Text>("HighScore" + i)).ToList();
        SoundController sound = Add<AudioSource>("Sound").gameObject.AddComponent<SoundController>();
        UIController ui = Add<UIController>("UIController");
        ui.windows = new List<CanvasGroup> { Window("SettingsWindow"), game.iapWindow };

        skins = Add<ReSkinHero>("ReSkinHero");
        skins.heroAcList = Enumerable.Range(0, 24).Select(i => new RuntimeAnimatorController { name = "skin" + i }).ToList();
        trail = Add<TrailRenderer>("Trail").gameObject.AddComponent<NewTrailEffect>();
        trail.target = h.transform;
        trail.trailMat = new List<Material> { new Material { name = "trail1" }, new Material { name = "trail2" } };
        logo = Add<LogoIntro>("LogoIntro");
        logo.myCanvas = Hidden("Canvas");
        gpgs = Add<MyGPGS>("MyGPGS");
        parallax = Add<ParallaxSystem>("Parallax");
        parallax.planoPerto = Obj("PlanoPerto").transform;
        parallax.planoLonge = Obj("PlanoLonge").transform;
        parallax.camera = cam.transform;

        carrot = Obj("CenourasBonus");
        GameObject cenoura = Obj("Cenoura", carrot.transform);
        cenoura.tag = "CenouraBonus";
        cenoura.layer = 11;
        cenoura.AddComponent<Animator>();
        Obj("Brilho", cenoura.transform).AddComponent<ParticleSystem>();
        BoxCollider2D trigger = cenoura.AddComponent<BoxCollider2D>();
        trigger.isTrigger = true;
        trigger.size = new Vector2(.5f, .5f);

        scripts = new MonoBehaviour[] { game, hero, plataformas, camReseter, save, sound, ui, skins, trail, logo, gpgs, parallax };
        // Unity wakes the scene's objects once their fields are set.
        foreach (GameObject g in roots) g.SetActive(true);
        // The bonus carrot sits just above platform 3, built in PlataformController's Awake.
        GameObject p = plataformas.plataformas[3];
        cenoura.transform.position = new Vector3(1.35f * p.GetComponent<Plataforma>().dir, Top(p) + .3f, 0);
    }

    // Inactive until the scene is complete, as fields are set before Awake.
    GameObject Obj(string name, Transform parent = null)
    {
        GameObject g = new GameObject(name);
        if (parent != null)
        {
            g.transform.SetParent(parent);
            return g;
        }
        g.SetActive(false);
        roots.Add(g);
        return g;
    }

    static GameObject Hidden(string name)
    {
        GameObject g = new GameObject(name);
        g.SetActive(false);
        return g;
    }

    T Add<T>(string name) where T : Component, new() { return Obj(name).AddComponent<T>(); }

    CanvasGroup Window(string name)
    {
        CanvasGroup w = Add<CanvasGroup>(name);
        w.alpha = 0;
        w.interactable = w.blocksRaycasts = false;
        return w;
    }

    /// <summary>
    /// A touch that begins in the next frame: "L" / "R" in the lower left / lower right of the
    /// screen, "T" in the top third.
    /// </summary>
    public static void Touch(string where)
    {
        float x = where == "L" ? .25f : where == "R" ? .75f : .5f;
        Engine.Touch(Screen.width * x, Screen.height * (where == "T" ? .9f : .25f));
    }

    public void Run(float seconds)
    {
        for (float t = FrameTime / 2; t < seconds; t += FrameTime) Step();
    }

    /// <summary>
    /// One frame, then the physics: a kinematic body keeps still, and a hero in the air, while time
    /// runs, ends its jump at once.
    /// </summary>
    public void Step()
    {
        Engine.Step(FrameTime);
        Rigidbody2D rb = hero.GetComponent<Rigidbody2D>();
        if (rb.isKinematic) rb.velocity = Vector2.zero;
        else if (Time.timeScale > 0 && !hero.isGrounded && rb.velocity.y > -35) Jump(rb);
    }

    /// <summary>
    /// Lands on the next platform up when it is on the wall the jump heads for; else back on the
    /// one left, when that is on that wall (the floor is on both); else the hero falls past 35, on
    /// which its own Update ends the run. A hero not rising, as after a restart, comes down on
    /// what is under it.
    /// </summary>
    void Jump(Rigidbody2D rb)
    {
        Vector3 pos = hero.transform.position;
        int wall = rb.velocity.x != 0 ? Math.Sign(rb.velocity.x) : Math.Sign(pos.x);
        GameObject left = Under(pos);
        GameObject next = plataformas.plataformas.Where(p => Top(p) > pos.y + .05f).OrderBy(Top).FirstOrDefault();
        if (rb.velocity.y <= 0) Land(left);
        else if (next != null && OnWall(next, wall)) Land(next);
        else if (OnWall(left, wall)) Land(left);
        else rb.velocity = new Vector2(0, -36);
    }

    /// <summary>
    /// Puts the hero on the support's top at x ±1.35, coming down, and tells its script as Unity's
    /// physics does: leaving what it stood on, touching the support, and reaching the bonus
    /// carrot while its trigger is on.
    /// </summary>
    public void Land(GameObject support)
    {
        Transform t = hero.transform;
        GameObject left = Under(t.position);
        int wall = support == floor ? Math.Sign(t.position.x) : support.GetComponent<Plataforma>().dir;
        t.position = new Vector3(1.35f * wall, Top(support), 0);
        hero.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        hero.gameObject.SendMessage("OnCollisionExit2D", new Collision2D { collider = left.GetComponent<Collider2D>() });
        hero.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = support.GetComponent<Collider2D>() });
        Collider2D cenoura = Physics2D.OverlapCircle(t.position, .5f, 1 << 11);
        if (cenoura != null) hero.gameObject.SendMessage("OnTriggerEnter2D", cenoura);
    }

    // The highest support on the hero's wall at or below it; the floor is always there.
    GameObject Under(Vector3 pos)
    {
        return plataformas.plataformas.Append(floor).Where(s => Top(s) <= pos.y + .05f && OnWall(s, Math.Sign(pos.x))).OrderBy(Top).Last();
    }

    bool OnWall(GameObject support, int wall) { return support == floor || support.GetComponent<Plataforma>().dir == wall; }

    static float Top(GameObject support)
    {
        BoxCollider2D b = support.GetComponent<BoxCollider2D>();
        return support.transform.position.y + b.offset.y + b.size.y / 2;
    }

    /// <summary>What the screen shows, in one line.</summary>
    public string Status()
    {
        Vector3 p = hero.transform.position;
        string menu = new[] { "MenuOpen", "DeathMenuOpen", "DeathMenuClose" }.FirstOrDefault(s => game.uiAnimator.GetCurrentAnimatorStateInfo(0).IsName(s)) ?? "-";
        return string.Format("score {0} | message {1} | carrots {2} | time attack {3} | paused {4} | menu {5} | death menu score {6} revive {7} | hero ({8:0.00}, {9:0.00}) {10}",
            game.scoreLabel.text, game.messageBox[0].text, game.txtCenouras.text, game.timeAttackLAbel.text, game.paused, menu,
            game.deathMenuScoreText.text, game.txtPayCenouras.text, p.x, p.y, hero.heroAc.runtimeAnimatorController.name);
    }
}
