/*
 * Scene-side helper that tutorial actions call to find objects and drive tutorial overlays: a dark
 * overlay with per-object canvas highlighting, a full-screen touch blocker, one shared arrow, a
 * circle marker and a swipe animation. It also writes flags on the scene's BattleState overriders.
 * Lookups come in two kinds. The Required variants throw TutorialException when nothing matches,
 * while Find returns null and checks the inspector-registered list before the scene. The single
 * arrow switches between screen-space button mode and world-space visual mode, and the parent
 * recorded in AwakeMe is what lets button mode put it back.
 */
using System;
using System.Collections.Generic;
using Brivabex.Ui;
using Idle.Battle;
using Idle.User;
using Idle.Vis;
using UnityEngine;

namespace Idle.Tutorial
{
    public class Tools : Brivabex.MonoGod
    {
        public WizardDialog Dialog;
        public ConditionFactory ConditionFactory;
        public ActionFactory ActionFactory;
        public TriggerFactory TriggerFactory;

        [SerializeField]
        private GameObject blackoverlay;

        [SerializeField]
        private GameObject touchBlockLayer;

        [SerializeField]
        private GameObject arrow;

        [SerializeField]
        private GameObject circle;

        /// <summary>
        /// Original parent of the arrow, captured in AwakeMe. ShowArrowOnVisual detaches the arrow
        /// to the scene root, and ShowArrowOnButton reattaches it here.
        /// </summary>
        private Transform arrowParent;

        [SerializeField]
        private List<GameObject> registeredObjects;

        [SerializeField]
        private GameObject swipeAnim;

        public Tools()
        {
        }

        protected override void AwakeMe()
        {
            this.arrowParent = this.arrow.transform.parent;
        }

        public void Highlight(string gameObjectName)
        {
            this.blackoverlay.SetActive(true);

            // A Canvas is added only if absent. Turning on overrideSorting with the Tutorial
            // sorting layer makes the object sort by that layer instead of by its parent canvas.
            var go = this.FindRequiredGameObject(gameObjectName);
            var canvas = go.GetComponent<Canvas>();

            if (canvas == null)
            {
                canvas = go.AddComponent<Canvas>();
            }

            canvas.overrideSorting = true;
            canvas.sortingLayerName = "Tutorial";
        }

        public void Unhighlight(string gameObjectName)
        {
            var go = this.FindRequiredGameObject(gameObjectName);
            // Removes the object's Canvas so it sorts with its parent canvas again, then hides the
            // shared overlay.
            UnityEngine.Object.Destroy(go.GetRequiredComponent<Canvas>());
            this.blackoverlay.SetActive(false);
        }

        public void EnableTouchLayer(Action onTouch)
        {
            this.touchBlockLayer.SetActive(true);
            var button = this.touchBlockLayer.GetComponent<CmButton>();
            // Clearing first means only the latest onTouch fires, so repeated calls replace
            // callbacks rather than stacking them.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() => onTouch());
        }

        public void DisableTouchLayer()
        {
            this.touchBlockLayer.SetActive(false);
            var button = this.touchBlockLayer.GetComponent<CmButton>();
            button.onClick.RemoveAllListeners();
        }

        public void ShowSwipeAnim(bool show)
        {
            this.swipeAnim.SetActive(show);
        }

        public GameObject FindRequiredGameObject(string name)
        {
            // GameObject.Find only returns active objects, so a hidden object fails here and
            // throws.
            var go = GameObject.Find(name);

            if (go == null)
            {
                throw new TutorialException("GameObject " + name + " not found");
            }

            return go;
        }

        public T FindRequiredComponent<T>()
            where T : Component
        {
            // FindObjectOfType also ignores inactive objects. The cast cannot fail, because the
            // result is already a T or null.
            var component = (T)FindObjectOfType(typeof(T));

            if (component == null)
            {
                throw new TutorialException("Component of type " + typeof(T) + " not found");
            }

            return component;
        }

        public void ShowArrowOnButton(string gameObjectName, float rotation = 0)
        {
            var go = this.FindRequiredGameObject(gameObjectName);
            this.arrow.SetActive(true);
            // Reparenting to the recorded parent undoes the detach done by ShowArrowOnVisual.
            // Layer, render mode and sorting are reset for screen-space UI before the arrow is
            // linked to the button through TutorialArrow.
            this.arrow.transform.SetParent(this.arrowParent);
            this.arrow.GetComponent<Canvas>().overrideSorting = true;
            this.arrow.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
            this.arrow.layer = LayerMask.NameToLayer("UI");
            this.arrow.GetComponent<TutorialArrow>().LinkToObject(go);
            this.arrow.transform.localScale = Vector3.one;
            this.arrow.transform.localEulerAngles = new Vector3(0, 0, rotation);
        }

        public void ShowArrowOnVisual(string gameObjectName, Vector3 offset, float scale = 1, float rotation = 0)
        {
            var go = this.FindRequiredGameObject(gameObjectName);
            this.arrow.SetActive(true);
            this.arrow.layer = LayerMask.NameToLayer("Default");
            // Detaching to the scene root lets the world-space canvas take a world position
            // directly. That position is set once, as the target's position plus the offset.
            this.arrow.transform.parent = null;
            this.arrow.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            this.arrow.transform.position = go.transform.position + offset;
            this.arrow.transform.localScale = Vector3.one * scale;
            this.arrow.transform.localEulerAngles = new Vector3(0, 0, rotation);
        }

        public void HideArrow()
        {
            this.arrow.SetActive(false);
            // Unlinking clears any button link left by ShowArrowOnButton.
            this.arrow.GetComponent<TutorialArrow>().UnlinkFromGameObject();
        }

        public void ShowCircle(string gameObjectName)
        {
            // Uses Find rather than FindRequiredGameObject, so registered inactive objects can be
            // targeted.
            var go = this.Find(gameObjectName);
            this.circle.SetActive(true);
            this.circle.transform.position = go.transform.position;
        }

        public void HideCircle()
        {
            this.circle.SetActive(false);
        }

        public void SetTouchOnVisualsActive(bool active)
        {
            Visual[] visuals = FindObjectsOfType<Visual>();

            // Only Visuals active at call time are affected, and each must carry a BoxCollider2D.
            // Enabling or disabling the collider turns touch selection on or off.
            Array.ForEach(visuals, x => x.GetComponent<BoxCollider2D>().enabled = active);
        }

        public void SetPlayerUnitsAttacking(bool attacking)
        {
            FindObjectOfType<BattleState>().Battle.Overriders.PlayerUnitsAttacking = attacking;
        }

        public void SetManualAttack(bool enabled)
        {
            FindObjectOfType<BattleState>().Battle.Overriders.ManualAttackEnabled = enabled;
        }

        public void SetArrowActive(bool active)
        {
            // The flag is inverted: active set to true unpauses the first Arrow found in the
            // scene.
            FindObjectOfType<Arrow>().SetPaused(!active);
        }

        public GameObject Find(string name)
        {
            // Registered objects come first because GameObject.Find skips inactive objects. A name
            // matching neither returns null rather than throwing.
            GameObject gameObject = this.registeredObjects.Find(x => x.name == name);

            if (gameObject == null)
            {
                gameObject = GameObject.Find(name);
            }

            return gameObject;
        }
    }
}
