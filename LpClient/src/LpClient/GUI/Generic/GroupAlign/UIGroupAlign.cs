/*
 * Every frame, this places the UIGroupAlignMember components under this object in a single row or
 * column around Pivot. Update collects the members. The first align sums their sizes to find the
 * group's leading edge, and the second walks the members, putting each centre half a size past the
 * previous one. Horizontal alignments run left to right, and vertical ones stack downward.
 */
using UnityEngine;

namespace LpClient.GUI.Generic.GroupAlign
{
    public class UIGroupAlign : MonoBehaviour 
    {
        public enum Alignment {
            Left,
            Right,
            CenterHor,
            CenterVer,
            Top,
            Bottom
        }

        public Alignment Align = Alignment.CenterHor;

        public bool IgnoreDisabledChilds = true;
        public Vector3 Pivot = Vector3.zero;

        public UIGroupAlign()
        {
            
        }

        void Update() {

            // Passing !IgnoreDisabledChilds as includeInactive leaves inactive members out of both
            // the size sums and the placement whenever IgnoreDisabledChilds is true.
            UIGroupAlignMember[] members = GetComponentsInChildren<UIGroupAlignMember>(!IgnoreDisabledChilds);

            align(members, Align);

        }

        private void align(UIGroupAlignMember[] members, Alignment alignment) 
        {
            float totalHeight = 0;
            float totalWidth = 0;
            foreach(UIGroupAlignMember member in members)
            {
                totalHeight += member.Height;
                totalWidth += member.Width;
            }

            // Left and Top start at Pivot. Right and Bottom move the start by the full size, and
            // the centre alignments move it by half. For example, CenterHor with members 100 and
            // 60 wide starts at Pivot.x - 80.
            Vector3 startVec = Pivot;

            if(alignment == Alignment.Left || alignment == Alignment.Right || alignment == Alignment.CenterHor)
            {
                if(alignment == Alignment.Right)
                {
                    startVec.x -= totalWidth;
                }
                else if(alignment == Alignment.CenterHor)
                {
                    startVec.x -= totalWidth/2f;
                }
                align(startVec, members, new Vector2(1, 0));
            }
            else
            {
                if(alignment == Alignment.Bottom)
                {
                    startVec.y += totalHeight;
                }
                else if(alignment == Alignment.CenterVer)
                {
                    startVec.y += totalHeight/2f;
                }
                // The (0, -1) direction puts each later member lower, which is why Bottom and
                // CenterVer move the start up by adding to y.
                align(startVec, members, new Vector2(0, -1));
            }
        }

        private void align(Vector2 anchor, UIGroupAlignMember[] members, Vector2 alignmentVector) 
        {
            Vector2 runningAnchor = anchor;
            for(int i = 0; i < members.Length; i++)
            {
                if(i > 0)
                {
                    // Adding half of the previous member and half of the current one steps from
                    // centre to centre. Widths 100 and 60 starting at x -80 give centres -30 and
                    // 50, so the group spans -80 to 80.
                    runningAnchor += new Vector2(alignmentVector.x * members[i-1].Width/2f, alignmentVector.y * members[i-1].Height/2f);
                }
                runningAnchor += new Vector2(alignmentVector.x * members[i].Width/2f, alignmentVector.y * members[i].Height/2f);
                // Assigning the Vector2 sets local z to 0 on every member.
                members[i].transform.localPosition = runningAnchor;
            }
        }
    }
}
