/*
 * Each frame, finds objects on LinkLayer whose colliders overlap a circle of this object's
 * CircleCollider2D radius, keeps them in Connections and draws a line to each through pooled
 * DrawLine children. The line at index i belongs to Connections[i], so lines are reassigned by
 * index every frame rather than per object. Each line's material follows the linked object's
 * FindPlanetConnection.IsConnected, and FindPlanetConnection in turn walks Connections while
 * searching for the planet. OnLinksChanged fires on any frame where a connection was added or
 * removed.
 */
using System.Collections.Generic;
using System.Linq;
using LpClient.Utility.UnityDataClasses;
using UnityEngine;

namespace LpClient.CombatProto
{
    public class Linking : MonoBehaviour
    {
        public GameObject LinkLine;
        public UnityLayer LinkLayer;
        private CircleCollider2D _collider;

        public List<GameObject> Connections { get; private set; }

        private List<DrawLine> _linkLines = new List<DrawLine>();

        /// <summary>
        /// Starts with an empty handler so the event can be raised without a null check.
        /// </summary>
        public event LinkingEvent OnLinksChanged = () => { };

        public delegate void LinkingEvent();

        private void Start()
        {
            // Connections exists only after Start, so a script reading it earlier gets null.
            Connections = new List<GameObject>();
            _collider = GetComponent<CircleCollider2D>();
        }

        private void Update()
        {
            // The list is synced before the lines are placed, so the lines match this frame's
            // connections.
            getNearLinks();
            updateOldLinks();
        }

        private void getNearLinks()
        {
            // Uses the collider's radius field, with no transform scale applied, around this
            // transform's position; the bit mask selects only LinkLayer.
            Collider2D[] overlap = Physics2D.OverlapCircleAll(transform.position, _collider.radius, 1 << LinkLayer.layer);
            List<GameObject> newLinks = new List<GameObject>();

            for (int i = 0; i < overlap.Length; i++)
            {
                // Excludes this object's own collider.
                if (overlap[i].gameObject != gameObject)
                {
                    newLinks.Add(overlap[i].gameObject);
                }
            }


            updateLinks(newLinks);
        }

        /// <summary>
        /// Checks if any changes to the LinkLines has occurred. If any link(s) is removed or added to the "Connections list".
        /// </summary>
        /// <param name="nearLinks">List of the closest objects to this GameObject</param>
        private void updateLinks(List<GameObject> nearLinks)
        {
            // Get the items that is not in Connections.
            List<GameObject> newLinks = nearLinks.Except(Connections).ToList();
            // Except works as a set difference, so an object with several overlapping colliders is
            // added only once.
            for (int i = 0; i < newLinks.Count; i++)
            {
                GameObject gameObject = newLinks[i];

                Connections.Add(gameObject);
                createNewLink();
            }

            // Remove the connections that are no longer near.
            List<GameObject> oldConnections = Connections.Except(nearLinks).ToList();
            oldConnections.ForEach(obj => Connections.Remove(obj));

            // For example, Connections [A, B] and near objects [B, C] add C and then remove A,
            // leaving [B, C] and raising the event once.
            if ((newLinks.Count + oldConnections.Count) > 0)
            {
                OnLinksChanged();
            }
        }

        private void createNewLink()
        {
            // The pool only grows, adding a line when there are more connections than lines;
            // surplus lines are hidden, not destroyed.
            if (Connections.Count > _linkLines.Count)
            {
                GameObject linkLine = Instantiate(LinkLine);
                DrawLine drawLine = linkLine.GetComponent<DrawLine>();

                _linkLines.Add(drawLine);

                linkLine.transform.parent = transform;
            }
        }

        private void updateOldLinks()
        {
            int i = 0;

            for (; i < Connections.Count; i++)
            {
                GameObject link = Connections[i];

                // A null entry keeps its line's previous points and material.
                if (link == null)
                {
                    continue;
                }
                DrawLine drawLine = _linkLines[i];
                if (!drawLine.gameObject.activeInHierarchy)
                {
                    drawLine.gameObject.SetActive(true);
                }

                drawLine.point1 = transform.position;
                drawLine.point2 = link.transform.position;

                // Any exception, such as from a linked object without FindPlanetConnection or a
                // line without LinkLineType, is swallowed, and the line keeps its previous
                // material.
                try {
                    if (link.GetComponent<FindPlanetConnection>().IsConnected)
                    {
                        drawLine.GetComponent<LinkLineType>().ChangeType(LinkLineType.Status.CONNECTED);
                    }
                    else
                    {
                        drawLine.GetComponent<LinkLineType>().ChangeType(LinkLineType.Status.DISCONNECTED);
                    }
                }
                catch
                {
                }
            }

            for (; i < _linkLines.Count; i++)
            {
                if (_linkLines[i].gameObject.activeInHierarchy)
                {
                    _linkLines[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
