/*
 * Tests of single UI widgets, built either inside a booted game or by hand: the angry bar and its
 * click round, the alert, the joystick, the folding menu, the scene-switch tween and the zoom
 * scaler. Hand-built widgets are wired while their GameObject is inactive and switched on
 * afterwards, so their start-up code sees every field already set. Frames steps exact 1/30 s
 * frames for frame-counted checks, and Near compares vectors within 0.001 and prints both on
 * failure. OpenAngry resets the angry system singleton before opening its UI, so no value carries
 * over from an earlier test.
 */
using System;
using System.Collections.Generic;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.GameLogicSystem;
using Assets.Game.Scripts.UI;
using ELROREL.Core;
using ELROREL.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class WidgetTests : World
    {
        const float DT = 1 / 30f;

        static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                EngineLoop.Frame(DT);
            }
        }

        static GameObject Child(GameObject parent, string name, params Type[] types)
        {
            GameObject go = new GameObject(name, types);
            go.transform.SetParent(parent.transform);
            return go;
        }

        static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);
        }

        static UIAngrySystem OpenAngry()
        {
            Boot();
            AngrySystem.Instance.Reset();
            UIAngrySystem.CreateUIAngrySystem();
            return gbb.GetUIManager.OpenUI<UIAngrySystem>("UIAngrySystem");
        }

        [Fact]
        public void BumpsInARoundFillTheAngryBarAndRunTheClickRound()
        {
            BootToMenu();
            Tap("but_Play");
            EngineLoop.Run(1f);
            UIAngrySystem ui = gbb.GetUIManager.OpenUI<UIAngrySystem>("UIAngrySystem");
            // Ten bumps 12 frames apart fill the bar to 1 and start the fire particles.
            for (int i = 0; i < 10; i++)
            {
                Commands.Contact("Car(Clone)", "Computer");
                Frames(12);
            }
            Assert.Equal(1f, ui.pb_AngryValueProgressBar.value);
            Assert.True(ui.par_Fire.isPlaying);

            // A second later the click round opens; 12 left taps and 1 right tap count as 13
            // clicks.
            EngineLoop.Run(1f);
            Assert.True(ui.pan_AngryOperation.activeSelf);
            for (int i = 0; i < 12; i++)
            {
                Tap("but_LeftClick");
            }
            Tap("but_RightClick");
            Assert.Equal("13-60[ff0000]HIT[-]", ui.lab_ClickNumber.text);
            // The box scale fits 1 + 0.05 per click: 13 clicks give 1.65 and 50 give 3.5. For 130
            // that would be 7.5, but the next theory shows a cap of 6.
            Near(Vector3.one * 1.65f, ui.tran_AngryBox.localScale);
            Assert.InRange(ui.pb_CountdownProgressBar.value, 0.05f, 0.2f);

            // After five more seconds the round closes and logs its 13 clicks.
            EngineLoop.Run(5f);
            Assert.False(ui.pan_AngryOperation.activeSelf);
            Assert.True(Logged("HideAngryOperation clicks = 13"));

            Commands.Contact("Car(Clone)", "Boundary");
            EngineLoop.Run(1f);
            // Ending the round destroys the UI, which Unity's null check then reports as null.
            Assert.True(ui == null);
        }

        [Fact]
        public void AngryBarClimbsOnePointAFrameAndFadesAfterASecond()
        {
            UIAngrySystem ui = OpenAngry();
            // A gain of 10 is shown one hundredth per frame: 0.01 after 1 frame and 0.1 after 10.
            AngrySystem.Instance.PlusAngryValue(10);
            Frames(1);
            Assert.Equal(0.01f, ui.pb_AngryValueProgressBar.value, 4);
            Frames(9);
            Assert.Equal(0.1f, ui.pb_AngryValueProgressBar.value, 4);
            // The bar stays fully opaque 39 frames in, about a second after it stopped rising.
            Frames(29);
            Assert.Equal(1f, ui.wid_AngryValueProgressBar.alpha);
            Frames(16);
            // By 55 frames it is part-way faded, and by 85 it is fully transparent.
            Assert.InRange(ui.wid_AngryValueProgressBar.alpha, 0.3f, 0.7f);
            Frames(30);
            Assert.Equal(0f, ui.wid_AngryValueProgressBar.alpha);
        }

        [Theory]
        [InlineData(50, 3.5f)]
        [InlineData(130, 6f)]
        public void ClickRoundGrowsTheBoxUpToItsCap(int taps, float scale)
        {
            UIAngrySystem ui = OpenAngry();
            AngrySystem.Instance.PlusAngryValue(100);
            // Ticking by SHOW_DELAY opens the click round without waiting in real frames.
            AngrySystem.Instance.Tick(AngrySystem.SHOW_DELAY);
            for (int i = 0; i < taps; i++)
            {
                AngrySystem.Instance.PlusClickNumber();
            }
            Assert.Equal(taps + "-60[ff0000]HIT[-]", ui.lab_ClickNumber.text);
            Near(Vector3.one * scale, ui.tran_AngryBox.localScale);
        }

        [Fact]
        public void AlertOkClosesItAndRunsTheCallbackOnce()
        {
            Boot();
            MyAlert alert = gbb.GetUIManager.Alert();
            int calls = 0;
            // The callback runs once, on OK, and the alert hides itself.
            alert.Show("again", () => calls++);
            Assert.Equal("again", alert.label.text);
            Tap("but_OK");
            Assert.False(alert.gameObject.activeSelf);
            Assert.Equal(1, calls);
            // A second Show without a callback does not run the earlier callback again.
            gbb.GetUIManager.Alert().Show("once more");
            Tap("but_OK");
            Assert.Equal(1, calls);
        }

        [Theory]
        [InlineData(150f, 0f, 1.5f, 100f, 0f)]
        [InlineData(0f, 50f, 0.5f, 0f, 50f)]
        public void JoystickReportsIntensityAndDirectionWhileHeldAndCentresOnRelease(float x, float y, float intensity, float bx, float by)
        {
            GameObject go = new GameObject("Joystick");
            // Inactive while its fields are set; the stick's radius is 100.
            go.SetActive(false);
            MyJoystick stick = go.AddComponent<MyJoystick>();
            stick.radius = 100f;
            stick.sprite_JoystickButton = Child(go, "Button", typeof(UISprite)).GetComponent<UISprite>();
            stick.transform_JoystickButton = stick.sprite_JoystickButton.transform;
            stick.gameObject_JoystickArrow = Child(go, "Arrow");
            stick.transform_JoystickArrow = stick.gameObject_JoystickArrow.transform;
            List<bool> states = new List<bool>();
            Vector3 direction = Vector3.zero;
            float power = 0f;
            int reports = 0;
            stick.onControlState = s => states.Add(s);
            stick.onControlJoystick = (d, i) => { direction = d; power = i; reports++; };
            go.SetActive(true);

            UICamera.Notify(go, "OnPress", true);
            UICamera.Notify(go, "OnDragStart", null);
            // A drag of (150, 0) gives intensity 1.5, not capped, while the button is held at the
            // radius, (100, 0). A drag of (0, 50) gives 0.5 and puts the button at (0, 50).
            UICamera.Notify(go, "OnDrag", new Vector2(x, y));
            Frames(2);
            // One report per frame while held: two frames give two reports.
            Assert.Equal(2, reports);
            Assert.Equal(intensity, power, 3);
            Near(new Vector3(x, y, 0f).normalized, direction);
            Near(new Vector3(bx, by, 0f), stick.transform_JoystickButton.localPosition);
            // The arrow is rotated so its local right axis points along the reported direction.
            Near(direction, stick.transform_JoystickArrow.localRotation * Vector3.right);
            Assert.True(stick.gameObject_JoystickArrow.activeSelf);

            UICamera.Notify(go, "OnPress", false);
            Frames(3);
            // The press brings two true states and the release one false, and no report follows
            // the release.
            Assert.Equal(new[] { true, true, false }, states);
            Assert.Equal(2, reports);
            Assert.False(stick.gameObject_JoystickArrow.activeSelf);
            // On release the button dims to alpha 0.5 and returns to the centre.
            Assert.Equal(0.5f, stick.sprite_JoystickButton.alpha);
            Near(Vector3.zero, stick.transform_JoystickButton.localPosition);
        }

        [Fact]
        public void MenuTogglesOnClickAndHandsOnItemClicks()
        {
            GameObject go = new GameObject("Menu", typeof(UISprite), typeof(UIButton), typeof(UIPlayTween));
            // Wired while inactive, then reset so the menu starts closed.
            go.SetActive(false);
            MyMenu menu = go.AddComponent<MyMenu>();
            menu.spriteName_Open = "open";
            menu.spriteName_Close = "close";
            menu.tween_Menu = go.GetComponent<UIPlayTween>();
            menu.panel_Menu = Child(go, "Panel");
            MyMenuItem item = Child(menu.panel_Menu, "Item", typeof(UIButton), typeof(MyMenuItem)).GetComponent<MyMenuItem>();
            item.parent = menu;
            go.SetActive(true);
            menu.ResetUI();
            List<bool> opened = new List<bool>();
            MyMenuItem clicked = null;
            menu.onClick = m => opened.Add(m.isOpenMenu);
            menu.onClickItem = i => clicked = i;

            // The first tap opens the menu, an item tap is passed on, and the second tap closes it
            // and hides the panel, which GameObject.Find no longer finds.
            Tap("Menu");
            Assert.Equal("open", go.GetComponent<UISprite>().spriteName);
            Tap("Item");
            Assert.Same(item, clicked);
            Tap("Menu");
            Assert.Equal(new[] { true, false }, opened);
            Assert.Equal("close", go.GetComponent<UISprite>().spriteName);
            Assert.Null(GameObject.Find("Item"));

            // Once disabled, a tap leaves the menu closed and raises no onClick.
            menu.isEnabled = false;
            Commands.Tap("Menu");
            Assert.False(menu.isOpenMenu);
            Assert.Equal(2, opened.Count);
        }

        // shown: played in (group 0) first; waited: that tween had ended; then Play(group, callback)
        [Theory]
        [InlineData(false, true, 0, false, true, 0)]
        [InlineData(true, true, 0, true, true, 1)]
        [InlineData(true, false, 0, true, true, 1)]
        [InlineData(true, true, 1, false, false, 1)]
        [InlineData(true, false, 1, false, false, 0)]
        [InlineData(false, true, 1, true, false, 0)]
        public void SwitchSceneCallsBackAtOnceWhenAlreadyThereElseAfterItsTween(bool shown, bool waited, int group, bool atOnce, bool activeAfter, int firstCalls)
        {
            GameLocalDataHelper.Instance.Read();
            MySwitchScene switchScene = gbb.GetUIManager.SwitchScene();
            int first = 0;
            int calls = 0;
            if (shown)
            {
                switchScene.Play(0, () => first++);
                EngineLoop.Run(waited ? 1f : DT);
            }
            // E.g. the second row: group 0 played and finished, then group 0 again, so the
            // callback runs at once and the switch stays shown. In the fifth row, group 1 comes
            // before group 0 finished, so the first callback never runs.
            switchScene.Play(group, () => calls++);
            Assert.Equal(atOnce ? 1 : 0, calls);
            EngineLoop.Run(1f);
            Assert.Equal(1, calls);
            // firstCalls records whether the earlier group-0 callback ran at all once it was
            // followed by this Play.
            Assert.Equal(firstCalls, first);
            Assert.Equal(activeAfter, switchScene.gameObject.activeSelf);
        }

        [Fact]
        public void SwitchSceneRunsTheCallbackThatTheFinishedOneStores()
        {
            GameLocalDataHelper.Instance.Read();
            MySwitchScene switchScene = gbb.GetUIManager.SwitchScene();
            int calls = 0;
            // Play(1) is called from inside group 0's finished callback; its own callback still
            // runs exactly once, and the switch ends hidden.
            switchScene.Play(0, () => switchScene.Play(1, () => calls++));
            EngineLoop.Run(2f);
            Assert.Equal(1, calls);
            Assert.False(switchScene.gameObject.activeSelf);
        }

        [Theory]
        [InlineData(ZoomRefer.Width, 640, 720, 0.5f)]
        [InlineData(ZoomRefer.Height, 640, 720, 1f)]
        [InlineData(ZoomRefer.Height, 1280, 540, 0.75f)]
        [InlineData(ZoomRefer.Width, 1280, 540, 1f)]
        public void ZoomShrinksByItsReferSideOnly(ZoomRefer refer, int width, int height, float scale)
        {
            // The content is 1280 by 720, and only the refer side is compared: width 640/1280 =
            // 0.5, height 720/720 = 1, height 540/720 = 0.75, width 1280/1280 = 1.
            ZoomUI zoom = new GameObject("Zoom").AddComponent<ZoomUI>();
            zoom.container = new GameObject("Container").AddComponent<UIWidget>();
            zoom.container.width = width;
            zoom.container.height = height;
            zoom.contentWidth = 1280;
            zoom.contentHeight = 720;
            zoom.refer = refer;
            Frames(1);
            // One frame lets the component apply its scale.
            Near(Vector3.one * scale, zoom.transform.localScale);
        }
    }
}
