/*
 * Base class for the game's xunit tests. Start seeds Unity's random generator and builds the Host.
 * The one-line helpers resolve slash-separated scene paths through the host and read a Text,
 * Button or Image component, while Hire and SendToMission chain clicks, drags and frames. Dispose
 * fails any test that left something in Engine.Errors. Parallel runs are switched off for the
 * whole assembly because the tests share static state such as Engine.Errors and the managers'
 * Instance singletons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Heist.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Heist.Tests
{
    /// <summary>
    /// Plays the game through the start's scene and input, as a player would; each test fails if
    /// the game's code threw along the way.
    /// </summary>
    public abstract class Play : IDisposable
    {
        /// <summary>
        /// Each prefix ends in a slash so callers can append a child name; People and CrewPage
        /// build on Book.
        /// </summary>
        protected const string Book = "Canvas/ShadyBook/ShadybookIndependentGraphics/InfoBackground/";
        protected const string People = Book + "RecruitmentGraphics/";
        protected const string CrewPage = Book + "CrewmanagementGraphics/";
        protected const string Card = SceneBuilder.CardsPath + "/CharacterCard(Clone)";
        protected const string Details = "Canvas/MissionDetails/";

        /// <summary>
        /// Stays null until Start runs, so every helper below needs Start to be called first.
        /// </summary>
        protected Host host;

        protected Host Start(bool tutorial = false, int seed = 7, TextWriter output = null)
        {
            // The fixed seed, 7 by default, makes the generated recruits, missions and stock
            // repeat from run to run.
            UnityEngine.Random.InitState(seed);
            host = new Host(tutorial, output ?? TextWriter.Null);
            return host;
        }

        public void Dispose()
        {
            Assert.Empty(Engine.Errors);
        }

        protected GameObject At(string path) => host.Resolve(path);
        protected bool Shown(string path) => At(path).activeInHierarchy;
        protected string Text(string path) => At(path).GetComponent<Text>().text;
        protected bool On(string path) => At(path).GetComponent<Button>().interactable;
        protected Sprite SpriteAt(string path) => At(path).GetComponent<Image>().sprite;
        protected void Click(string path) => host.Click(path);

        protected void OpenBook()
        {
            // Clicks the button only while the book is hidden, so calling this with the book
            // already open does nothing.
            if (!Shown("Canvas/ShadyBook")) Click("Canvas/ShadyBookButton");
        }

        /// <summary>Hires the recruit on a panel of the book's current page, then closes the book.</summary>
        protected Recruit Hire(int panel = 0)
        {
            OpenBook();
            Click(People + "RecruitmentPanel" + panel + "/RecruitButton");
            Click("Canvas/ShadyBook/CloseButton");
            // The hire is read back as the roster's last entry; Last throws if the roster is
            // empty.
            return RecruitController.Instance.PlayerRoster.Last();
        }

        protected List<GameObject> ActiveMarkers()
        {
            Transform markers = At("Canvas/Markers").transform;
            // Filters on activeSelf, so a marker counts by its own flag even when its parent is
            // inactive.
            return markers.children().Select(t => t.gameObject).Where(g => g.activeSelf).ToList();
        }

        protected static string PathOf(GameObject go)
        {
            Transform parent = go.transform.parent;
            if (parent == null) return go.name;
            // The index counts only siblings with the same name, so the third child named Marker
            // gives Marker[2]; this is the same name[index] form that SendToMission passes to the
            // host.
            int index = parent.children().Where(t => t.gameObject.name == go.name).ToList().IndexOf(go.transform);
            return PathOf(parent.gameObject) + "/" + go.name + "[" + index + "]";
        }

        /// <summary>Runs frames until the condition holds, failing after the limit.</summary>
        protected void RunUntil(Func<bool> condition, int limit = 6000)
        {
            for (int i = 0; i < limit; i++)
            {
                // The condition is checked before each frame, so a condition that already holds
                // runs no frames.
                if (condition()) return;
                host.Run(1);
            }
            Assert.Fail("the condition never held");
        }

        /// <summary>Shows the marker-th mission, opens its details and drags the recruit's card onto a slot.</summary>
        protected Mission SendToMission(Recruit recruit, int marker = 0)
        {
            host.Key(KeyCode.Alpha3);
            RunUntil(() => ActiveMarkers().Count > marker);
            Click(PathOf(ActiveMarkers()[marker]));
            // Uses the recruit's roster index as its card index, which assumes the cards follow
            // roster order.
            int card = RecruitController.Instance.PlayerRoster.IndexOf(recruit);
            host.Drag(SceneBuilder.CardsPath + "/CharacterCard(Clone)[" + card + "]", Details + "Slot0");
            // Returns null when the drag left the recruit in any state other than Normal.
            return recruit.CurrentState == RecruitState.Normal ? MissionOnDetails() : null;
        }

        /// <summary>
        /// Reads the private currentTarget field by reflection; if the field is renamed, GetField
        /// returns null and this line throws.
        /// </summary>
        protected Mission MissionOnDetails() =>
            (Mission)typeof(Heist.UI.MissionDetails).GetField("currentTarget", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(At("Canvas/MissionDetails").GetComponent<Heist.UI.MissionDetails>());
    }

    static class TransformChildren
    {
        public static IEnumerable<Transform> children(this Transform t) =>
            Enumerable.Range(0, t.childCount).Select(t.GetChild);
    }
}
