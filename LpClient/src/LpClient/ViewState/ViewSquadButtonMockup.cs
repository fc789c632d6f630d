/*
 * Sample scene driver for a squad button. On enable it sets a logger factory and shows squad label
 * 2 with a four-keyframe bar. In Update, the A, S and D keys push other training data to try out
 * construction locking, shorter curves and the empty blink state.
 */
using System.Collections.Generic;
using LpClient.BuildingSystem;
using UnityEngine;

namespace LpClient.ViewState {
    internal class ViewSquadButtonMockup : MonoBehaviour
    {
        public ViewSquadButton Button;

        void OnEnable()
        {
            IxneBex.Logging.Common.LogManager.SetLoggerFactory(new Logging.UnityLoggerFactory());

            var buttonData = new ViewSquadButtonData(
                1,
                System.Guid.NewGuid(),
                2
                );
            // The bar reaches 0.2 at 5 s, 0.3 at 10 s and 0.5 at 15 s. The timer starts at 15, the
            // largest key.
            var data = new ViewSquadTrainingData(
                new Dictionary<float, float>
                {
                    {0, 0},
                    {5, 0.2f},
                    {10, 0.3f},
                    {15, 0.5f},
                },
                false,
                0
                );
            Button.Display(buttonData);
            Button.Display(data);
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                // A: the train buttons stay disabled for 33 s of construction while the bar runs
                // to 0.5 at 10 s.
                var data = new ViewSquadTrainingData(
                    new Dictionary<float, float>
                    {
                        {0, 0.2f},
                        {5, 0.3f},
                        {10, 0.5f},
                    },
                    false,
                    33
                    );
                Button.Display(data);
            }

            if (Input.GetKeyDown(KeyCode.S))
            {
                // S: a single segment from 0.3 to 0.5 over 5 s, with 4 s of construction.
                var data = new ViewSquadTrainingData(
                    new Dictionary<float, float>
                    {
                        {0, 0.3f},
                        {5, 0.5f},
                    },
                    false,
                    4
                    );
                Button.Display(data);
            }

            if (Input.GetKeyDown(KeyCode.D))
            {
                // D: the only key is 0, so the timer is not switched on. The empty flag turns the
                // blink effect on.
                var data = new ViewSquadTrainingData(
                    new Dictionary<float, float>
                    {
                        {0, 0},
                    },
                    true,
                    0
                    );
                Button.Display(data);
            }
        }
    }
}
