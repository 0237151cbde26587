// Starts the game as the engine would (level 0 first) and plays one session with the mouse and keys
// of the engine stand-in, printing what the screen shows at each step.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	// Prints the step, then the texts on screen: the GUI's labels and buttons and the HUD's timer.
	static void Show(string step)
	{
		// Level 0 has no Timer, so this lookup can give null. The timer's text is then left out,
		// along with any other empty string.
		var timer = (Timer)UnityEngine.Object.FindObjectOfType(typeof(Timer));
		var texts = GUI.shown.Append(timer ? timer.guiText.text : "").Where(t => t != "").Select(t => t.Replace("\n", " "));
		Console.WriteLine($"[{Time.time,6:F2}s] {step}" + (texts.Any() ? "\n          screen: " + string.Join(" | ", texts) : ""));
	}

	public static void Main()
	{
		Host.Reset();
		Levels.Install();
		// LoadLevel only records the index. The level is built at the end of the first frame of
		// Run, which plays five frames for 0.1 s.
		Application.LoadLevel(0);
		Host.Run(0.1f);
		GameManager gm = GameManager.singleton;
		Show($"Start-up: level {Application.loadedLevel} of {Application.levelCount}, quality {QualitySettings.currentLevel}, language {gm.language}");

		Host.Run(5);
		Show("Five seconds later");
		// On the 1024 by 768 screen this is (372, 394), counted from the top left as GUI rects
		// are. Player.Click turns it into mouse coordinates counted from the bottom.
		Player.Click(Screen.width / 2 - 210 + 70, Screen.height / 2 - 200 + 210);
		Show("'Not Yet' pressed");

		Player.Click(Screen.width - 130, Screen.height - 160);
		var ball = gm.ball;
		var bubble = (Bubble)UnityEngine.Object.FindObjectOfType(typeof(Bubble));
		Vector3 at = bubble.transform.position, ballAt = Camera.main.WorldToViewportPoint(ball.transform.position);
		Show($"Start pressed: ball at {ball.transform.position}, lives {gm.numLives[0]}, energy {gm.energy}; bubble \"{bubble.guiText.text}\" at screen ({at.x:F2}, {at.y:F2}), the ball at ({ballAt.x:F2}, {ballAt.y:F2})");

		Player.Drag(new Vector3(4, 2, 0), new Vector3(-4, 2, 0));
		var pad = (JumpPad)UnityEngine.Object.FindObjectOfType(typeof(JumpPad));
		Console.WriteLine($"[{Time.time,6:F2}s] Paddle dragged from (4, 2) to (-4, 2): at {pad.transform.position}, length {pad.transform.localScale.x:F1}");

		var body = ball.rigidbody;
		Vector3 before = Vector3.zero, beforeVelocity = Vector3.zero;
		// The loop stops on the frame whose bounce raises jumpCount, or after 200 frames (4 s of
		// game time). before and beforeVelocity then hold the ball's state just ahead of that
		// frame.
		for (int i = 0; i < 200 && pad.jumpCount == 0; i++)
		{
			before = ball.transform.position;
			beforeVelocity = body.velocity;
			Host.Frame();
		}
		Console.WriteLine($"[{Time.time,6:F2}s] Bounce: height {before.y:F2}, velocity {beforeVelocity} -> height {ball.transform.position.y:F2}, velocity {body.velocity}, jumpCount {pad.jumpCount}");

		for (int i = 0; i < 200 && gm.score == 0; i++) Host.Frame();
		Show($"Coin: height {ball.transform.position.y:F2}, score {gm.score}, coins {gm.levelCoins}");

		for (int i = 0; i < 200 && gm.isPlaying; i++) Host.Frame();
		bubble = (Bubble)UnityEngine.Object.FindObjectOfType(typeof(Bubble));
		// This looks for the row with this score and an empty name. If none matches, FindIndex
		// gives -1 and the printed rank is 0.
		int row = Array.FindIndex(gm.scores, s => s.score == gm.score && s.name == string.Empty);
		Show($"Goal: \"{bubble.guiText.text.Replace("\n", " ")}\", score {gm.score}, rank {row + 1} in the high-score table");
	}
}
