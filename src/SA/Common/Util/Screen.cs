/*
 * Captures the screen by creating a ScreenshotMaker, attaching the caller's callback to its ready
 * event, then requesting the screenshot.
 */
using UnityEngine;
using SA.Common.Models;
using System;

namespace SA.Common.Util {
    public static class Screen  {

        public static void TakeScreenshot(Action<Texture2D> callback) {
            var maker = ScreenshotMaker.Create();
            maker.OnScreenshotReady += callback;

            maker.GetScreenshot();
        }
    }
}
