/*
 * Builds the tutorial scene the same way as the match: an inactive root, then the shared pitch
 * from BuildPitch. A TutorialScreen is added with a skip button and a hidden conclusion panel. A
 * TutorialController is given three tasks, each built from a tuple of message, ball spot, wall
 * flag and keeper level. Each task gets its own spot transform and a hidden task window on the
 * screen. The root is switched on only after the controller and its view are wired.
 */
using System.Linq;
using Assets.Content.Scripts.Core.Match.Tutorial;
using Assets.Content.Scripts.Core.Tutorial.TutorialLogic;
using Assets.Content.Scripts.UI.Screens.Tutorial;
using UnityEngine;

/// <summary>
/// The tutorial scene: the match's pitch, TutorialController with its three tasks (ball spot,
/// wall, keeper level, task view) and the tutorial screen with skip and the conclusion panel.
/// </summary>
public static partial class GameScenes
{
    static partial void BuildTutorial()
    {
        var scene = new GameObject("Tutorial");
        scene.SetActive(false);
        BuildPitch(scene);

        var screen = Add<TutorialScreen>(scene, "TutorialScreen");
        Tap(screen.gameObject, "SkipButton", "SKIP", screen.OnSkipTask);
        var conclusion = Window(screen.gameObject, "ConclusionPanel", "Well done! You are ready for your first match.");
        Tap(conclusion, "BackToMenuButton", "MENU", screen.OnBackToMenu);
        Set(screen, "_conclusionPanel", conclusion);

        var controller = Add<TutorialController>(scene, "TutorialController");
        // Across the three tasks, the keeper level rises from 0 to 3 to 8, and the wall is used
        // from task 2 onward.
        var tasks = new[]
        {
            (message: "TASK 1: Swipe up from the ball to shoot it into the goal.", spot: new Vector3(0f, 0f, -18f), wall: false, level: 0),
            (message: "TASK 2: Score past the wall.", spot: new Vector3(-6f, 0f, -22f), wall: true, level: 3),
            (message: "TASK 3: Beat a sharper keeper from the side.", spot: new Vector3(12f, 0f, -25f), wall: true, level: 8)
        };
        Set(controller, "_tasks", tasks.Select((t, i) =>
        {
            var task = new TutorialTask();
            // Spots are named BallSpot1 to BallSpot3 (index plus one) and placed at the tuple's
            // position.
            var spot = Add<Transform>(controller.gameObject, "BallSpot" + (i + 1));
            spot.position = t.spot;
            Set(task, "_taskBallTransform", spot);
            // Each task window, Task1 to Task3, is created hidden on the screen and carries that
            // task's message.
            Set(task, "_taskViewRootGameObject", Window(screen.gameObject, "Task" + (i + 1), t.message));
            Set(task, "_useWall", t.wall);
            Set(task, "_goalkeeperLevel", t.level);
            return task;
        }).ToArray());
        var view = new TutorialView();
        // This view holds the tutorial screen. The match scene's TutorialView holds the two
        // tutorial windows instead.
        Set(view, "_tutorialScreen", screen);
        Set(controller, "_tutorialView", view);
        scene.SetActive(true);
    }
}
