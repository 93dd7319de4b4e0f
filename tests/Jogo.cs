using System;
using System.IO;
using UnityEngine;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh world for each test, and the player's part: the scene as the example builds it, taps
/// and frames.
/// </summary>
public abstract class Jogo
{
    protected GameScene scene;
    protected GameController game;
    protected HeroController hero;

    protected Jogo() { Engine.Reset(); }

    protected void Load()
    {
        scene = new GameScene();
        game = scene.game;
        hero = scene.hero;
        scene.Run(.1f);
    }

    protected GameObject Plataforma(int z) { return scene.plataformas.plataformas[z]; }

    // A tap is read in one frame's Update and jumps in the next frame's FixedUpdate.
    protected void Tap(string where)
    {
        GameScene.Touch(where);
        scene.Run(.04f);
    }

    protected void L() { Tap("L"); }
    protected void R() { Tap("R"); }

    // Lands on platform 0, then jumps for the left wall with platform 1 on the right: it falls.
    protected void Fall()
    {
        R();
        GameObject p = Plataforma(1);
        p.transform.localPosition = new Vector3(scene.plataformas.offsetHorizontalPlataforma, p.transform.localPosition.y, 0);
        p.GetComponent<Plataforma>().dir = 1;
        L();
        scene.Run(.1f);
    }

    protected static bool InState(Animator animator, string state) { return animator.GetCurrentAnimatorStateInfo(0).IsName(state); }

    protected static string Log(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }
}
