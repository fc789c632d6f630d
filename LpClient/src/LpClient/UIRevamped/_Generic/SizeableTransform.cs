using LpClient.GUI.Generic.CollectionEntries;
using UnityEngine;

namespace LpClient.UIRevamped._Generic
{
    /// <summary>
    ///     <see cref="Transform" /> of the element to arrange.
    /// </summary>
    public class SizeableTransform
    {
        /// <summary>
        ///     <see cref="Transform" /> of the element to arrange.
        /// </summary>
        /// <value>
        ///     Transform.
        /// </value>
        public Transform Transform { get; set; }

        /// <summary>
        ///     Optional, if this class is not filled the calculation will be done by bounds. <see cref="ISizeable" />
        /// </summary>
        /// <value>
        ///     ISizeable implementaion.
        /// </value>
        public ISizeable Sizeable { get; set; }
        /// <summary>
        /// Unused by the shown layout code, which reads only Transform and Sizeable.
        /// </summary>
        public ICollectionEntry CollectionEntry { get; set; }
        public UIWidget UiWidget { get; set; }
    }
}
