/*
 * Runs the hire panel. It opens and closes the panel through the view's animator, tracks the panel
 * state reported by animator state events, and keeps one HireItem per team unit, creating rows on
 * demand and ordering them to match the team. Rows refresh when the panel opens, when the account
 * changes while the canvas is visible, and in each hire request's callback. Open and Close act
 * only from fully Closed or fully Open, so calls made during a transition are ignored.
 */
using Brivabex;
using Idle.Data;
using Idle.User;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Idle.Ui
{
    [RequireComponent(typeof(HireManagementView))]
    [RequireComponent(typeof(HireManagementFactory))]
    public class HireManagementController : MonoGod
    {
        [SerializeField]
        HireManagementView view;

        [SerializeField]
        ResourcePanel resources;

        [SerializeField]
        private HireManagementFactory factory;
        

        /// <summary>
        /// Rows are reused across refreshes and are not removed here; lookup is by unit Id.
        /// </summary>
        List<HireItem> hireItems;

        /// <summary>
        /// Changed only by HandleStateChanged, so it follows what the animator reports rather than
        /// when Open or Close was called.
        /// </summary>
        public State state
        {
            get; private set;
        }
        public event Action<bool> StatusChanged;

        protected override void AwakeMe()
        {
            state = State.Closed;
            hireItems = new List<HireItem>();
            view.CloseClicked += HandleClose;
            view.StateChanged += HandleStateChanged;
            Root.Instance.Session.Events.AccountChanged += HandleAccountChanged;
        }

        /// <summary>
        /// StatusChanged(false) fires when the close animation starts, not when it finishes.
        /// </summary>
        public void Close()
        {
            if (state == State.Open)
            {
                view.PlayCloseAnim();
                if (StatusChanged != null)
                {
                    StatusChanged(false);
                }
            }
        }

        public void Open()
        {
            if (state == State.Closed)
            {
                view.PlayOpenAnim();
                Refresh();
                if (StatusChanged != null)
                {
                    StatusChanged(true);
                }
            }
        }

        /// <summary>
        /// For each team unit, reuses the row with its Id or creates, parents and wires a new one,
        /// then sets its sibling index to the loop position so rows follow team order. Team units
        /// sharing an Id would share one row.
        /// </summary>
        void Refresh()
        {
            int index = 0;
            resources.Set(Root.Instance.Session.Player.Account.Resources, false);
            List<User.UnitInstance> teamUnits = Root.Instance.Session.Player.Team.Units;
            for (int i = 0; i < teamUnits.Count; i++)
            {
                HireItem hireItem = hireItems.Find(x => x.Id == teamUnits[i].Id);
                if (hireItem == null)
                {
                    hireItem = factory.CreateHireItem(teamUnits[i].Id);
                    hireItems.Add(hireItem);
                    view.AddItem(hireItem.gameObject);
                    hireItem.HireClicked += HandleHire;
                }

                view.SetPosition(hireItem.gameObject, index++);
                hireItem.Refresh(teamUnits[i]);
            }
        }

        void HandleClose()
        {
            Close();
        }

        /// <summary>
        /// Maps the view's state strings onto State; an unrecognised string leaves the state
        /// unchanged.
        /// </summary>
        void HandleStateChanged(string stateName)
        {
            if (stateName == "Open")
            {
                state = State.Open;
            }
            else if (stateName == "Closed")
            {
                state = State.Closed;
            }
            else if (stateName == "Closing")
            {
                state = State.Closing;
            }
            else if (stateName == "Openning")
            {
                state = State.Openning;
            }
        }

        void HandleAccountChanged(SessionEvents.AccountChangedArgs args)
        {
            if (view.IsVisible())
            {
                Refresh();
            }
        }

        /// <summary>
        /// Hires through the session and refreshes in the callback without inspecting the response.
        /// </summary>
        void HandleHire(HireItem item, long count)
        {
            Root.Instance.Session.Actions.HireUnits(item.Id, count, (resp) => { Refresh(); });
        }

        void OnDestroy()
        {
            Root.Instance.Session.Events.AccountChanged -= HandleAccountChanged;
        }

        public enum State
        {
            Open,
            Closed,
            Closing,
            Openning
        }
    }
}
