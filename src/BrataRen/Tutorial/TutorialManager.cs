using System;
using System.Collections.Generic;
using System.Linq;
using BrataRen.Framework.Services.Database;
using UnityEngine;

namespace BrataRen.Framework.Services
{
    /// <summary>
    /// One tutorial event from Data/tutorial: the steps shown when the game publishes it.
    /// </summary>
    public class TutorialEventData
    {
        public string name;
        public List<StepData> steps;
    }

    /// <summary>
    /// One step: its text and the name of the object it highlights (see TutorialController).
    /// </summary>
    public class StepData
    {
        public string stepId;
        public string text;
        public string target;
        /// <summary>
        /// The step's action lasts (a purchase), so after a restart the event goes on from the
        /// step after it. Other steps only open a panel, which a restart closes, so they come again.
        /// </summary>
        public bool kept;
    }

    /// <summary>
    /// Tutorial progress. Done events are kept under DBKeys.TUTORIAL_COMPLETED (comma separated),
    /// the last published event under DBKeys.TUTORIAL_INDEX as its index in Data/tutorial, so a new
    /// install starts with the first event there. The running event and step live here too; the
    /// step after a kept one is stored under STEP_KEY + the event's name.
    /// </summary>
    public class TutorialManager : IProvider
    {
        const string STEP_KEY = "tutorialstep_";
        private List<TutorialEventData> events;
        private List<string> doneEvents;
        private TutorialEventData currentEvent;
        private int stepIndex;

        public void Awake()
        {
        }

        /// <summary>
        /// Runs after every provider's Awake, so the data store is ready.
        /// </summary>
        public void Start()
        {
            events = Json.Deserialize<List<TutorialEventData>>(Resources.Load<TextAsset>("Data/tutorial").text);
            doneEvents = GameServices.DB.GetString(Constants.DBKeys.TUTORIAL_COMPLETED, string.Empty)
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        public void Destroy()
        {
        }

        public bool IsEventDone(string eventName)
        {
            return doneEvents.Contains(eventName);
        }

        public void SetEventDone(string eventName)
        {
            if (IsEventDone(eventName))
                return;
            doneEvents.Add(eventName);
            ((IWDataStore)GameServices.DB).SetString(Constants.DBKeys.TUTORIAL_COMPLETED, string.Join(",", doneEvents), true);
        }

        public string GetTutorialEventName()
        {
            return events[GameServices.DB.GetInt(Constants.DBKeys.TUTORIAL_INDEX, 0)].name;
        }

        public void SetTutorialEventName(string eventName)
        {
            ((IWDataStore)GameServices.DB).SetInt(Constants.DBKeys.TUTORIAL_INDEX, events.FindIndex(e => e.name == eventName), true);
        }

        /// <summary>
        /// The step on screen, or null while no event runs.
        /// </summary>
        public StepData GetCurrentTutorialStepData()
        {
            return currentEvent == null ? null : currentEvent.steps[stepIndex];
        }

        /// <summary>
        /// Starts the event at its first step not kept yet; false for an event without steps.
        /// </summary>
        public bool StartEvent(string eventName)
        {
            currentEvent = events.FirstOrDefault(e => e.name == eventName && e.steps.Count > 0);
            stepIndex = GameServices.DB.GetInt(STEP_KEY + eventName, 0);
            return currentEvent != null;
        }

        /// <summary>
        /// Completes the current step; false when it was the last, and the event is then done.
        /// </summary>
        public bool NextStep()
        {
            AnalyticsUtils.SendTutorialEvent(GetCurrentTutorialStepData().stepId, "Step" + (stepIndex + 1), currentEvent.name);
            if (GetCurrentTutorialStepData().kept)
                ((IWDataStore)GameServices.DB).SetInt(STEP_KEY + currentEvent.name, stepIndex + 1, true);
            stepIndex++;
            if (stepIndex < currentEvent.steps.Count)
                return true;
            SetEventDone(currentEvent.name);
            currentEvent = null;
            return false;
        }
    }
}
