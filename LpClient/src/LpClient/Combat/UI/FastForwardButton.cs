/*
 * Speed button whose label reads x1 from Awake and switches between x2 and x1 as fast forward is
 * enabled or disabled; presses come through GenericButton.
 */
namespace LpClient.Combat.UI
{
	public class FastForwardButton : GenericButton
    {
        public UILabel FastForwardLabel;
        
        void Awake()
        {
            FastForwardDisabled();
        }

        public void FastForwardEnabled()
        {
            FastForwardLabel.text = "x2";
        }

        public void FastForwardDisabled()
        {
            FastForwardLabel.text = "x1";
        }
    }
}
