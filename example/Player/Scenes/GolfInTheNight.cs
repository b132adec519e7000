// Scene of GolfInTheNight: drag the bat to the angle the question asks, release to hit the ball to the cameleon.
using SelbeRio.Visual;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    public static void GolfInTheNight()
    {
        BaseballFollower follower = MainCamera().gameObject.AddComponent<BaseballFollower>();
        GolfInTheNight game = Obj<GolfInTheNight>("game");
        Clips(game);
        game.lifeHUD = Lives();
        game.baseballBat = Obj("bat");
        game.baseballBat.transform.rotation = Quaternion.Euler(0, 0, 90); // idle: up, as ReleaseBaseball leaves it
        game.baseballBat.AddComponent<BoxCollider2D>();
        game.baseballBatController = game.baseballBat.AddComponent<BaseballController>();
        game.baseballBatController.mainScript = game;
        game.highlight1 = Obj("highlight1", game.baseballBat, 1, 0);
        game.highlight2 = Obj("highlight2", game.baseballBat, 1, 0);
        game.highlight2.SetActive(false);
        Obj<BoxCollider2D>("mask_left", null, -1, 0).isTrigger = true;
        game.ball = Sequence("ball", null, 3, 1, -1);
        foreach (GameObject ball in game.ball.children) Obj("effect", ball).SetActive(false);
        // the cameleon eats ball N with its child N; the last child is the idle one
        game.cameleon = Sequence("cameleon", null, 4, 240, -1);
        game.cameleon.setCurrentChildIndex(3);
        game.cameleonHeadPosition = Obj("head", null, 240, 0).transform;
        // the questions: 0 along y, whose two texts have variants (a third level that putQ picks from),
        // 1 "is" (negative, normal), 2 "will" (0, 1 unused, 2)
        game.askText = Obj<ObjectSequence>("askText", null, 0, 4);
        GameObject yAxis = Sequence("0", game.askText.gameObject, 0).gameObject;
        for (int t = 0; t < 2; t++) Sequence(t.ToString(), yAxis, 3);
        Sequence("1", game.askText.gameObject, 2);
        Sequence("2", game.askText.gameObject, 3);
        follower.toFollow = game.ball.transform;
        follower.maxX = 240;
    }
}
