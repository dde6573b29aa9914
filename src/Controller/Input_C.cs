/*
 * Turns keyboard keys and on-screen d-pad taps into player shots with feedback. Every frame Update
 * polls the keyboard, and also touches on non-desktop builds. Shoot then sends the direction to
 * the player object of the screen controller that Start found for the active scene, plays a sound
 * and, off desktop, punches the matching d-pad buttons and vibrates. Game_C state gates both input
 * paths: shots need canShoot, and areWallsRotated switches from four straight directions to four
 * diagonals made of two presses. Outside the game scene Game_C.Instance is null, so shooting is
 * not gated. Helpers also append shot timings to per-speed level text files.
 */
using DG.Tweening;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Controller;
using UnityEngine.UI;
using Player;
using Arena;

namespace Controller
{
    public class Input_C : MonoBehaviour
    {
        
        private static Input_C instance;

        /// <summary>
        /// Speeds for which AddToLevelFile keeps a separate file named after the speed, e.g.
        /// Levels/50.txt.
        /// </summary>
        private static readonly int[] levelFileSpeeds = { 40, 45, 50, 55, 60 };

        private Screen_C screen_controller;

        public GameObject dpadRight;
        public GameObject dpadLeft;
        public GameObject dpadUp;
        public GameObject dpadDown;

        /// <summary>
        /// The punch tween currently running on each button, kept so that a new press can cut the
        /// previous animation short.
        /// </summary>
        private Tweener dpadRightTween;
        private Tweener dpadLeftTween;
        private Tweener dpadUpTween;
        private Tweener dpadDownTween;

        void Awake()
        {
            instance = this;
        }

        // Use this for initialization
        void Start()
        {
            Get_Screen_Controller_Instance();

            // These lookups replace anything assigned in the Inspector; a button missing from the
            // scene leaves its field null.
            dpadRight = GameObject.Find("dpad Right");
            dpadLeft = GameObject.Find("dpad Left");
            dpadUp = GameObject.Find("dpad Up");
            dpadDown = GameObject.Find("dpad Down");
        }

        // Update is called once per frame
        void Update()
        {
            Check_For_Input();

            // R reloads the active scene at any time, whatever the state of canShoot.
            if (Input.GetKeyDown(KeyCode.R))
                SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
        }

        private void Check_For_Input() {
            Check_For_Keyboard_Input();

            if (!Overlord.Instance.isDesktop)
                CheckForDPadInput();
        }

        private void Check_For_Keyboard_Input()
        {
            //Check that level/song have started and haven't finished
            if (Game_C.Instance == null || Game_C.Instance.canShoot)
            {
                // Only one straight shot per frame: the chain takes the first match in the order
                // left, up, down, right, so holding A and D together fires left.
                if (Game_C.Instance == null || !(Game_C.Instance.areWallsRotated))
                {
                    if (InputTracker.Has_Pressed_Key(KeyCode.A) || InputTracker.Has_Pressed_Key(KeyCode.LeftArrow))
                        Shoot(Enums.Direction.Left);
                    else if (InputTracker.Has_Pressed_Key(KeyCode.W) || InputTracker.Has_Pressed_Key(KeyCode.UpArrow))
                        Shoot(Enums.Direction.Up);
                    else if (InputTracker.Has_Pressed_Key(KeyCode.S) || InputTracker.Has_Pressed_Key(KeyCode.DownArrow))
                        Shoot(Enums.Direction.Down);
                    else if (InputTracker.Has_Pressed_Key(KeyCode.D) || InputTracker.Has_Pressed_Key(KeyCode.RightArrow))
                        Shoot(Enums.Direction.Right);
                }
                else if (Game_C.Instance != null && Game_C.Instance.areWallsRotated)
                {
                    // A diagonal needs both keys of a pair within 0.05 seconds; only letter keys
                    // are checked here, not arrows.
                    if (InputTracker.Has_Pressed_Both_Keys(KeyCode.A, KeyCode.W, 0.05f))
                        Shoot(Enums.Direction.LeftUp);
                    else if (InputTracker.Has_Pressed_Both_Keys(KeyCode.A, KeyCode.S, 0.05f))
                        Shoot(Enums.Direction.DownLeft);
                    else if (InputTracker.Has_Pressed_Both_Keys(KeyCode.S, KeyCode.D, 0.05f))
                        Shoot(Enums.Direction.RightDown);
                    else if (InputTracker.Has_Pressed_Both_Keys(KeyCode.D, KeyCode.W, 0.05f))
                        Shoot(Enums.Direction.UpRight);
                }
            }
        }

        private void CheckForDPadInput()
        {
            //Check that level/song have started and haven't finished
            if (Game_C.Instance == null || Game_C.Instance.canShoot)
            {
                // Only touches that began this frame count, so a finger held on a button fires
                // once.
                foreach (Touch touch in Input.touches)
                {
                    if (touch.phase == TouchPhase.Began)
                    {
                        //Retrieve user tap position in screen coordinates and check if dpad was touched
                        GameObject touched_object = InputTracker.Get_Object_At_Screen_Position(touch.position, "dpad");

                        //If dpad was tapped check which button was presed
                        if (touched_object != null)
                        {
                            if (Game_C.Instance == null || !(Game_C.Instance.areWallsRotated))
                            {
                                // The button is identified by its tag, lowercased, so "W" and "w"
                                // behave alike.
                                switch (touched_object.tag.ToLower())
                                {
                                    case "w":
                                        Shoot(Enums.Direction.Up);
                                        break;
                                    case "a":
                                        Shoot(Enums.Direction.Left);
                                        break;
                                    case "s":
                                        Shoot(Enums.Direction.Down);
                                        break;
                                    case "d":
                                        Shoot(Enums.Direction.Right);
                                        break;
                                }
                            }
                            else if (Game_C.Instance != null && Game_C.Instance.areWallsRotated)
                            {
                                //Register button press, it will be usefull for checking the two dpad buttons tapped to shoot diagonally
                                InputTracker.RegisterButtonTapped(touched_object.tag);

                                //Check if the last button tapped is the last half of the pair of required buttons to shoot diagonally
                                if (InputTracker.HasPressedBothButtons("a", "w", 0.2f))
                                    Shoot(Enums.Direction.LeftUp);

                                if (InputTracker.HasPressedBothButtons("w", "d", 0.2f))
                                    Shoot(Enums.Direction.UpRight);

                                if (InputTracker.HasPressedBothButtons("d", "s", 0.2f))
                                    Shoot(Enums.Direction.RightDown);

                                if (InputTracker.HasPressedBothButtons("s", "a", 0.2f))
                                    Shoot(Enums.Direction.DownLeft);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every shot, from any source, plays the shot sound before the player object shoots. This
        /// relies on screen_controller having been set by Start, which happens only in the three
        /// scenes that Get_Screen_Controller_Instance recognises.
        /// </summary>
        void Shoot(Enums.Direction dir)
        {
            SFX_C.Instance.Play_Shot_Sound();
   
            screen_controller.Get_Player_Object().Shoot(dir);
     
            if (!Overlord.Instance.isDesktop)
            {
                switch (dir)
                {
                    case Enums.Direction.Left:
                        AnimateFeedback(dpadLeft.transform, ref dpadLeftTween);
                        break;
                    case Enums.Direction.Up:
                        AnimateFeedback(dpadUp.transform, ref dpadUpTween);
                        break;
                    case Enums.Direction.Right:
                        AnimateFeedback(dpadRight.transform, ref dpadRightTween);
                        break;
                    case Enums.Direction.Down:
                        AnimateFeedback(dpadDown.transform, ref dpadDownTween);
                        break;
                    // A diagonal punches both of the buttons that make it up, e.g. LeftUp animates
                    // left and up.
                    case Enums.Direction.LeftUp:
                        AnimateFeedback(dpadLeft.transform, ref dpadLeftTween, dpadUp.transform, ref dpadUpTween);
                        break;
                    case Enums.Direction.UpRight:
                        AnimateFeedback(dpadUp.transform, ref dpadUpTween, dpadRight.transform, ref dpadRightTween);
                        break;
                    case Enums.Direction.RightDown:
                        AnimateFeedback(dpadRight.transform, ref dpadRightTween, dpadDown.transform, ref dpadDownTween);
                        break;
                    case Enums.Direction.DownLeft:
                        AnimateFeedback(dpadDown.transform, ref dpadDownTween, dpadLeft.transform, ref dpadLeftTween);
                        break;
                }

                //Made so that device vibrates/taps user when he click in the screen to control his cell
                Vibration.Vibrate(45);
            }
        }

        /// <summary>
        /// Kills a still-running punch and restores the scale to one first, so quick repeated taps
        /// start each punch from rest rather than from a mid-animation scale.
        /// </summary>
        private void AnimateFeedback(Transform dpadTransf, ref Tweener dpadTween)
        {
            if (dpadTween != null && dpadTween.IsActive())
            {
                dpadTween.Kill();
                dpadTransf.localScale = Vector3.one;
            }

            // Punch strength one, 0.2 seconds long, one vibration, low elasticity.
            dpadTween = dpadTransf.DOPunchScale(Vector3.one, 0.2f, 1, 0.1f);
        }

        /// <summary>
        /// Applies the same restart rule as above to each of the two buttons independently.
        /// </summary>
        private void AnimateFeedback(Transform dpadTransf1, ref Tweener dpadTween1, Transform dpadTransf2, ref Tweener dpadTween2)
        {
            if (dpadTween1 != null && dpadTween1.IsActive())
            {
                dpadTween1.Kill();
                dpadTransf1.localScale = Vector3.one;
            }

            dpadTween1 = dpadTransf1.DOPunchScale(Vector3.one, 0.2f, 1, 0.1f);


            if (dpadTween2 != null && dpadTween2.IsActive())
            {
                dpadTween2.Kill();
                dpadTransf2.localScale = Vector3.one;
            }

            dpadTween2 = dpadTransf2.DOPunchScale(Vector3.one, 0.2f, 1, 0.1f);
        }

        private void Get_Screen_Controller_Instance()
        {
            // Picks the controller by exact scene name; any other scene leaves screen_controller
            // null.
            if (SceneManager.GetActiveScene().name == "Game Screen")
                screen_controller = Game_C.Instance;
            else if (SceneManager.GetActiveScene().name == "Menu Screen")
                screen_controller = Menu_C.Instance;
            else if (SceneManager.GetActiveScene().name == "Custom Levels Screen")
                screen_controller = CustomScreen.Instance;
        }

        public static Input_C Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Records a shot as one array line per entry in levelFileSpeeds, in the same layout the
        /// pattern files use: time, "enemy", direction code, speed.
        /// </summary>
        private void AddToLevelFile(Enums.Direction dir)
        {
            if (Game_C.Instance != null)
            {
                string directionCode = null;

                switch (dir)
                {
                    case Enums.Direction.Left:
                        directionCode = "L";
                        break;
                    case Enums.Direction.Up:
                        directionCode = "U";
                        break;
                    case Enums.Direction.Down:
                        directionCode = "D";
                        break;
                    case Enums.Direction.Right:
                        directionCode = "R";
                        break;
                    case Enums.Direction.LeftUp:
                        directionCode = "LU";
                        break;
                    case Enums.Direction.UpRight:
                        directionCode = "UR";
                        break;
                    case Enums.Direction.RightDown:
                        directionCode = "RD";
                        break;
                    case Enums.Direction.DownLeft:
                        directionCode = "DL";
                        break;
                }

                // Writes nothing for a direction that has no code.
                if (directionCode == null)
                    return;

                //Each speed file gets the shot time shifted back by the time the wave needs at that speed
                foreach (int speed in levelFileSpeeds)
                {
                    // Moves the time back by 25/speed seconds and formats it with two decimals and
                    // a dot separator whatever the locale. At songPosition 10 and speed 50 this
                    // gives 9.50 and the line [9.50, "enemy", "L", 50],.
                    string time = (Game_C.Instance.songPosition - 25f / speed).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    File.AppendAllText("Levels/" + speed + ".txt", "[" + time + ", \"enemy\", \"" + directionCode + "\", " + speed + "],\n");
                }
            }
        }

        /// <summary>
        /// Empties every per-speed file so a new recording starts clean; WriteAllText creates any
        /// file that does not exist yet.
        /// </summary>
        private void ResetFiles()
        {
            foreach (int speed in levelFileSpeeds)
                File.WriteAllText("Levels/" + speed + ".txt", string.Empty);
        }
    }
}
