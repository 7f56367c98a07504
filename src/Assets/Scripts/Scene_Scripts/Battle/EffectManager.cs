/*
 * Spawns the battle's visual feedback: impacts, combo text, coin drops, flying reward icons,
 * floating damage and upgrade text, level-up and status effects. It creates each effect from a
 * serialized prefab through the IResource service and places it at a target transform, at a named
 * point of interest on a Visual, or at the camera's viewport centre. AwakeMe caches the services
 * and the sound handler, and the Play methods use them directly, so AwakeMe must run before any of
 * them. Methods that return IEnumerator must be driven by the caller's StartCoroutine. The others
 * start their own coroutines, either on this component or on the spawned effect.
 */
using Brivabex;
using Brivabex.Sl;
using Idle.Battle;
using Idle.Data;
using Idle.Sfx;
using Idle.Ui;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using static UnityEngine.Object;

namespace Idle.Vis
{
    public class EffectManager : MonoGod
    {
        [SerializeField]
        GameObject perfectSwipePrefab;

        [SerializeField]
        GameObject dummyCoinEffect;

        [SerializeField]
        GameObject bossCoinEffect;

        [SerializeField]
        GameObject bossRewardEffect;

        [SerializeField]
        GameObject coinsEffectPrefab;
        
        [SerializeField]
        GameObject attackImproveEffect;
        
        [SerializeField]
        GameObject stageClear;

        [SerializeField]
        GameObject fightLost;

        [SerializeField]
        GameObject bossFightStarted;

        [SerializeField]
        BossIntroduction bossIntroduction;

        [SerializeField]
        GameObject groundAttackEffect;
        
        [SerializeField]
        GameObject spearAttackEffect;

        [SerializeField]
        GameObject impactBoss;

        [SerializeField]
        GameObject evolutionEffect;

        [SerializeField]
        GameObject newUnitUnlockedEffect;

        [SerializeField]
        GameObject levelUpEffect;

        [SerializeField]
        GameObject bumpEffect;

        [SerializeField]
        GameObject impactEffectBoss;

        [SerializeField]
        GameObject circleCameraEffect;

        [SerializeField]
        CustomParticlePool coinsHudParticlePool;

        [SerializeField]
        GameObject collectCircularEffect;

        [SerializeField]
        private Color whiteTextColor;

        [SerializeField]
        private Color redTextColor;

        [SerializeField]
        private Color greenTextColor;
        
        [SerializeField]
        private Color goldenColor;

        [SerializeField]
        private Color greyColor;
        
        [SerializeField]
        CoinsParticleSystem coinsDrop;

        [SerializeField]
        CoinsParticleSystem bigCoinsDrop;

        [SerializeField]
        CoinsParticleSystem arrowCoinDrop;

        [SerializeField]
        private GameObject upgradeTextEffect;

        [SerializeField]
        private RuntimeAnimatorController upgradeTextAnimator;

        [SerializeField]
        GameObject knockOutStatusPrefab;
       
        /// <summary>
        /// Found once by scene search in AwakeMe. The ground and spear attack effects use it to
        /// play the attacking visual's attack sound.
        /// </summary>
        BattleSfxHandler sfxHandler;

        /// <summary>
        /// Resolved from Root's service container in AwakeMe. Every effect here is created through
        /// its MakeInstance, and PlayUpgradeTextEffect releases its copy through DestroyInstance.
        /// </summary>
        IResource resMan;
        IText textMan;

        /// <summary>
        /// Fills the sound handler and both service fields that every Play method reads, so no
        /// effect can be requested before this has run.
        /// </summary>
        protected override void AwakeMe()
        {
            sfxHandler = FindObjectOfType<BattleSfxHandler>();

            resMan = Root.Instance.Services.Resolve<IResource>();
            textMan = Root.Instance.Services.Resolve<IText>();
        }

        // manual effects on target
        public void PlayManualImpactEffectOnTarget(GameObject targetGo)
        {
            var effect =resMan.MakeInstance(impactBoss);
            // Puts the impact one sorting order above the target so it draws on top. Both the
            // target and the impactBoss prefab need a SortingGroup component.
            effect.GetComponent<SortingGroup>().sortingOrder = targetGo.GetComponent<SortingGroup>().sortingOrder + 1;
            effect.transform.position = targetGo.transform.position;

        }
        public void PlayUnitImpactEffectOnTarget(Visual visual)
        {
            var effect = resMan.MakeInstance(impactEffectBoss);
            // Uses a fixed sorting order of 100 rather than one relative to the unit. The random
            // point inside the visual's box scatters repeated hits across the unit.
            effect.GetComponent<SortingGroup>().sortingOrder = 100;
            effect.transform.position = visual.GetBox().GetRandomPointInside(); 
        }


        public void PlayPerfectSwipe(int counter)
        {
            // A counter of 0 or 1 shows nothing; combo text starts at 2. For example, a counter of
            // 3 shows the localized STR_COMBO text, then a newline, then "3X".
            if (counter > 1)
            {
                var perfectSwipeGameObject = resMan.MakeInstance(perfectSwipePrefab);
                // Viewport (0.5, 0.5) is the screen centre. Setting z to 0 puts the effect on the
                // gameplay plane instead of at the camera's depth.
                var pos = Camera.main.ViewportToWorldPoint(new Vector3(.5f, .5f, 0f));
                pos.z = 0f;
                perfectSwipeGameObject.transform.position = pos;


                var text = textMan.GetText("STR_COMBO") + System.Environment.NewLine + counter + "X";
                perfectSwipeGameObject.GetComponentInChildren<TMPro.TextMeshPro>().text = text;
            }
        }


        public void PlayCollectParticle(Vector3 pos, bool ui)
        {

            var go = resMan.MakeInstance(collectCircularEffect);

            // For UI use, the effect is moved under the first Canvas found and made its last
            // sibling so it draws above the other children, then put on the UI layer. Otherwise it
            // stays in world space on the Default layer.
            if (ui)
            {
                go.transform.SetParent(FindObjectOfType<Canvas>().gameObject.transform);
                go.transform.SetAsLastSibling();
                go.gameObject.layer = LayerMask.NameToLayer("UI");
            }
            else
            {
                go.gameObject.layer = LayerMask.NameToLayer("Default"); 
            }

            // The position is set after any reparenting, so the effect lands on pos in world space
            // whichever branch ran.
            go.transform.position = pos;

         }
    
        //boss fight started 
        public void PlayBossFightStarted(float delay ,bool epicBoss, string bossName)
        {
            // Returns at once. The boss introduction appears only after delay seconds, through a
            // coroutine running on this component.
            StartCoroutine(PlayBossIntroduction(delay, epicBoss ,bossName));   
        }


        public void PlayGroundAttackEffect(Transform tr, Visual visual)
        {
            var effect = resMan.MakeInstance(groundAttackEffect);
            effect.transform.position = tr.position;

            sfxHandler.HandleUnitAttack(visual);
        }

        public void PlaySpearAttackEffect(Transform tr, Visual visual)
        {
            var effect = resMan.MakeInstance(spearAttackEffect);
            // Sorts one order above the nearest SortingGroup at or above the spawn transform, so
            // the effect draws over the attacking unit.
            effect.GetComponent<SortingGroup>().sortingOrder = tr.GetComponentInParent<SortingGroup>().sortingOrder + 1;
            effect.transform.position = tr.position;
            sfxHandler.HandleUnitAttack(visual);

            // Multiplying by the sign of the visual's x scale mirrors the effect when the unit is
            // flipped. For example, a unit with localScale.x of -2 turns a prefab x scale of 1
            // into -1.
            effect.transform.SetLocalScaleX(effect.transform.localScale.x * Mathf.Sign(visual.transform.localScale.x));
        }

        public void PlayCircleCameraEffect()
        {
            var effect = resMan.MakeInstance(circleCameraEffect);
            var pos = Camera.main.ViewportToWorldPoint(new Vector3(.5f, .5f, 0f));
            pos.z = 0f;
            effect.transform.position = pos;
        }

        public void PlayBumpEffect(Visual visual)
        {
            var effect = resMan.MakeInstance(bumpEffect);
            // Parenting to the visual makes the bump follow the unit. The scale animation drives
            // the visual's own transform and destroys the effect when it finishes. The coroutine
            // runs on the visual, so Unity stops it if that object is deactivated or destroyed.
            effect.transform.SetParent(visual.transform);

            var scaleAnimation = effect.GetComponent<RelativeScaleAnimation>();
            scaleAnimation.DestroyAfterFinish = true;
            scaleAnimation.TargetTransform = visual.transform;
            visual.StartCoroutine(scaleAnimation.Play());
        }

        // flying rewards effects
        public IEnumerator PlayFlyingResourceAnimation(Data.Resources reward, Vector3 position)
        {
            // Skips gold and any amount of zero or less. Each remaining resource spawns one icon
            // at position, with 0.1 s between icons, so three resources take about 0.3 s in total.
            var rewardAsDict = reward.GetResourcesAsDict();
            position.z = 0f;

            foreach (var pair in rewardAsDict)
            {
                if (pair.Value > 0 && pair.Key != "gold")
                {
                    var effectRes = resMan.MakeInstance(bossRewardEffect);
                    effectRes.GetComponentInChildren<SpriteRenderer>().sprite = BattleVisual.Instance.factory.LoadResourceIcon(pair.Key);
                    effectRes.transform.position = position;

                    var moveScript = effectRes.GetComponent<RelativeMoveAnimation>();
                    // The move runs as a coroutine on the effect's own component, so it goes on
                    // independently of this loop.
                    moveScript.StartCoroutine(moveScript.Move(effectRes.transform.position));

                    yield return new WaitForSeconds(.1f);
                }
            }
        }

        public void PlayFlyingGoldRewardEffect(long count, Visual visual)
        {
            // A count of zero or less produces nothing. Otherwise the count is shown in suffix
            // notation at the unit's "bar" point.
            if (count > 0L)
            {
                var go = resMan.MakeInstance(dummyCoinEffect);
                var poi = visual.Components.FindComponent<PoiComponent>("Poi").GetPoi("bar");
                go.transform.position = poi.position;
                var textMesh = go.GetComponentInChildren<TMPro.TextMeshPro>();
                textMesh.text = NumberUtils.ConvertToSuffixNotation(count);
            }
        }
        
        public void PlayCoinsDropEffect(Visual visual, bool big)
        {
            // The big flag picks both the boss coin prefab and the boss range from the world
            // settings. The coin count is drawn inclusively from the chosen settings list.
            var effectGO = resMan.MakeInstance(big ? bigCoinsDrop : coinsDrop);
            effectGO.particleCount = RandomGenerator.GetRandomNumberBetweenInclusive(big?Root.Instance.Session.World.Settings.DroppedCoinsFromBossList:Root.Instance.Session.World.Settings.DroppedCoinsFromDummiesList);
            effectGO.transform.position = visual.Components.FindComponent<PoiComponent>("Poi").GetPoi("bar").position;

            // Play receives this UiPoi/CoinIcon object and a world height, here the dummy start y.
            // The coroutine runs on this manager, not on the spawned coins.
            var coinIcon = GameObject.Find("UiPoi/CoinIcon");

            StartCoroutine(
                    effectGO.Play(200,coinIcon, BattleVisual.Instance.env.dummyStart.position.y)
                );
        }

        public void PlayArrowCoinDropEffect()
        {
            var effectGO = resMan.MakeInstance(arrowCoinDrop);
            effectGO.particleCount =  RandomGenerator.GetRandomNumberBetweenInclusive( Root.Instance.Session.World.Settings.DroppedCoinsFromSliderList);
            // Spawns at x 0 and y equal to minus the orthographic half-height. That is the bottom
            // edge of the view when the camera is centred on the origin.
            effectGO.transform.position = new Vector3(0f, -Camera.main.orthographicSize,0f);

            var coinIcon = GameObject.Find("UiPoi/CoinIcon");

            StartCoroutine(
                    effectGO.Play(200,coinIcon, BattleVisual.Instance.env.GetPoi("ArrowCoinLine").position.y)
                );
        }


        // flying text effects
        public void PlayFlyingTextEffect(string text, Visual visual, Color fontColor)
        {
            // Every floating text goes through here. It spawns at the visual's "bar" point with
            // the text and colour it is given.
            var go = resMan.MakeInstance(attackImproveEffect);
            var poi = visual.Components.FindComponent<PoiComponent>("Poi").GetPoi("bar");
            go.transform.position = poi.position;
            var textMesh = go.GetComponentInChildren<TMPro.TextMeshPro>();
            textMesh.text = text;
            textMesh.color = fontColor;
        }

        public void PlayMaxedEvolutionEffect(Visual visual)
        {
            PlayFlyingTextEffect(Root.Instance.Services.Resolve<IText>().GetText("STR_MAX_BOOST"), visual, redTextColor);
        }

        public void PlayAttackIncreaseEffect(double attack, Visual visual)
        {
            PlayFlyingTextEffect("+" + NumberUtils.ConvertToSuffixNotation(attack) + " ATTACK", visual, greenTextColor);
        }


        public void PlayAttackByEvolutionIncreaseEffect(double attack, Visual visual)
        {
            PlayFlyingTextEffect(NumberUtils.ConvertToSuffixNotation(attack, true, 1) + "x ATTACK", visual, greenTextColor);
        }

        public void PlayManualAttackTextEffect(double count, Visual visual, float elementMultiplier, ElementType attackerElement) 
        {
            // The multiplier picks the colour: above 1 is golden, below 1 is grey, exactly 1 stays
            // white. Only boosted hits get the element icon. For example, at 1.5 the text
            // "-<count> {0}" is sent to TextUtils.InsertElementIconToText with the element's name
            // and 3f.
            var color = whiteTextColor;
            if (elementMultiplier > 1f)
            {
                color = goldenColor;
            }
            else if (elementMultiplier < 1f)
            {
                color = greyColor;
            }
            if(elementMultiplier>1f)
            {
                var insertedTextWithIcon = "-" + NumberUtils.ConvertToSuffixNotation(count, true, 1) + " {0}";
                PlayFlyingTextEffect(TextUtils.InsertElementIconToText(insertedTextWithIcon, attackerElement.ToString(), 3f), visual, color);
            }
            else
            {
                PlayFlyingTextEffect("-" + NumberUtils.ConvertToSuffixNotation(count, true, 1), visual, color);
            }

        }



        public IEnumerator PlayUpgradeTextEffect(string text, RectTransform src, Color color)
        {
            // Clones the source UI element and inserts the clone right after it under the same
            // parent, so it draws above the original. Its scale is reset to one.
            var copy = resMan.MakeInstance(src);

            copy.transform.SetParent(src.parent);
            copy.transform.SetSiblingIndex(src.GetSiblingIndex() + 1);

            copy.transform.position = src.position;
            copy.transform.localScale = Vector3.one;

            var textmPro = copy.GetComponentInChildren<TMPro.TextMeshProUGUI>();
            textmPro.text = text;


            // The copy rises from one element height above the source to 70 units above it. For
            // example, a local y of 0 and a height of 40 move it from 40 to 70. It then fades from
            // alpha 1 to 0. Each step is awaited in turn, and the copy is destroyed only if the
            // caller runs this coroutine to the end.
            var startPosY = copy.transform.localPosition.y + src.sizeDelta.y;
            var endPosY = copy.transform.localPosition.y + 70f;
            textmPro.color = color;

            yield return StartCoroutine(
                Brivabex.Utils.Iterate(startPosY, endPosY, 0.5f, value => { copy.transform.SetLocalPositionY((float)value); })
            );

            yield return StartCoroutine(
                Brivabex.Utils.Iterate(1.0d, 0.0d, 0.2f, alpha => {
                    var color1 = textmPro.color;
                    color1.a = (float)alpha;
                    textmPro.color = color1;
                })
            );

            resMan.DestroyInstance(copy.gameObject);
        }




        // level up effects
        public void PlayLevelUpEffect(Visual visual)
        {
            var go = resMan.MakeInstance(levelUpEffect);
            // Level-up, evolution and new-unit effects all spawn at the visual's "center" point
            // rather than its "bar" point.
            var poi = visual.Components.FindComponent<PoiComponent>("Poi").GetPoi("center");
            go.transform.position = poi.position;
        }


     
        public void PlayEvolutionEffect(Visual visual)
        {
            var effect = resMan.MakeInstance(evolutionEffect);
            var poi = visual.Components.FindComponent<PoiComponent>("Poi").GetPoi("center");
            effect.transform.position = poi.position;
        }

        public void PlayNewUnitUnlockedEffect(Visual visual)
        {
            var effect = resMan.MakeInstance(newUnitUnlockedEffect);
            var poi = visual.Components.FindComponent<PoiComponent>("Poi").GetPoi("center");
            effect.transform.position = poi.position;

        }
        // visual effects 

        public void PlayStatusEffectOnVisual(string effectName,Visual visual)
        {
            GameObject instance=null;
            // "KnockOut" is the only name that creates an instance. The instance is named after
            // effectName, the same string StopStatusEffectOnVisual passes to the effector.
            if (effectName == "KnockOut")
            {
                instance = resMan.MakeInstance(knockOutStatusPrefab);
                instance.name = effectName;
            }
            Dbg.Get().Assert(instance != null, "PlayStatusEffectOnVisual - uknown effect name " + effectName);

            visual.Components.FindComponent<VisualEffectorComponent>("VisualEffector").PlayStatusEffect(instance);
        }

        public void StopStatusEffectOnVisual(string effectName, Visual visual)
        {
            visual.Components.FindComponent<VisualEffectorComponent>("VisualEffector").StopStatusEffect(effectName);
        }


        public IEnumerator MoveCameraToPosition(Vector3 pos)
        {
            // Needs a RelativeMoveAnimation on the main camera. It moves the camera from its
            // current position to pos, with 0.2f passed to Move, and finishes when that move
            // finishes.
            yield return StartCoroutine(Camera.main.GetComponent<RelativeMoveAnimation>().Move(Camera.main.transform.position, pos, 0.2f));
        }

        IEnumerator PlayBossIntroduction(float delay, bool epic, string bossName)
        {
            // Waits delay seconds before spawning the BossIntroduction and handing it the boss
            // name.
            yield return new WaitForSeconds(delay);

            var effect = resMan.MakeInstance(bossIntroduction);
            effect.SetBossName(bossName);
        }
    }
}
