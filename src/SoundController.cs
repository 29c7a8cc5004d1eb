/*
 * Plays the game's sound cues as one-shots on the AudioSource that RequireComponent keeps on the
 * same object. onAwake caches that source and loads each clip once from Resources, so the Play
 * methods must only run after it. Each Play method passes its cached clip straight to PlayOneShot,
 * which lets cues overlap rather than cut each other off.
 */
using UnityEngine;

namespace Heist
{
    /// <summary>
    /// Plays the game's sound cues on its AudioSource; the clips are loaded from Resources at wake.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class SoundController : Manager<SoundController>
    {
        private AudioSource source;
        private AudioClip keyboard;
        private AudioClip recruitRecruited;
        private AudioClip openMission;
        private AudioClip missionSuspense;
        private AudioClip missionGo;
        private AudioClip recruitAttached;
        private AudioClip missionFinished;
        private AudioClip tutorialButton;

        protected override void onAwake()
        {
            source = GetComponent<AudioSource>();
            // Paths are relative to a Resources folder and leave out the file extension, as
            // Resources.Load expects; a file that is not found leaves its field null.
            keyboard = Resources.Load<AudioClip>("Sounds/Keyboard");
            recruitRecruited = Resources.Load<AudioClip>("Sounds/RecruitRecruited");
            openMission = Resources.Load<AudioClip>("Sounds/OpenMission");
            missionSuspense = Resources.Load<AudioClip>("Sounds/MissionSuspense");
            missionGo = Resources.Load<AudioClip>("Sounds/MissionGo");
            recruitAttached = Resources.Load<AudioClip>("Sounds/RecruitAttached");
            missionFinished = Resources.Load<AudioClip>("Sounds/MissionFinished");
            tutorialButton = Resources.Load<AudioClip>("Sounds/TutorialButton");
        }

        /// <summary>
        /// Before onAwake has run, source is still null, so a Play call made then throws a
        /// NullReferenceException.
        /// </summary>
        public void PlayKeyboard() { source.PlayOneShot(keyboard); }
        public void PlayRecruitRecruited() { source.PlayOneShot(recruitRecruited); }
        public void PlayOpenMission() { source.PlayOneShot(openMission); }
        public void PlayMissionSuspense() { source.PlayOneShot(missionSuspense); }
        public void PlayMissionGo() { source.PlayOneShot(missionGo); }
        public void PlayRecruitAttached() { source.PlayOneShot(recruitAttached); }
        public void PlayMissionFinished() { source.PlayOneShot(missionFinished); }
        public void PlayTutorialButton() { source.PlayOneShot(tutorialButton); }
    }
}
