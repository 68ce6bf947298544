/*
 * Creates one invisible ring for each Interaction found in the scene at startup, picking its
 * prefab from the inspector category list, then plays those rings through named scale and alpha
 * animations. Update raycasts under the mouse every frame to track hover. A tap calls
 * ShowInteractHighlight, and the show-all and hide-all methods animate every clickable, activated
 * ring; the show-all pass is staggered in a coroutine. A separate walk/run marker swaps between
 * two sprites and pops up at a world position. Every show path returns early while the shared
 * token counter holds any disable token, and the H key toggles one such token through a static
 * flag that outlives this component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles the highlight circle sprites on screen
/// </summary>
public class HighlightManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the instance that woke most recently, so callers must not read it before
    /// Awake has run.
    /// </summary>
    public static HighlightManager instance { get; private set; }

    [Tooltip("The prefab for the highlight circles.")]
    public TouchPromptCircle walkHighlightPrefab;
    [Tooltip("The sprite used for the 'walk' touchpromptr")]
    public Sprite walkHighlightSprite;
    [Tooltip("The sprite used for the 'run' touchpromptr")]
    public Sprite runHighlightSprite;

    /// <summary>
    /// Single marker created in Awake and reused by ShowWalkHighlight, which only swaps its sprite
    /// and replays the walk animation.
    /// </summary>
    private TouchPromptCircle walkHighlight;

    [Tooltip("The different types of highlights.")]
    public List<HighlightCategory> highlightCategories = new List<HighlightCategory>();
    [Tooltip("Sound made when a highlight is clicked on.")]
    public AudioClip singleTapClip;
    [Tooltip("Volume of the tap sound.")]
    public float singleTapVolume;

    /// <summary>
    /// Seconds waited after each ring that AnimateShowAllHighlights shows; with 0.05 and five
    /// eligible rings, the fifth appears 0.2 seconds after the first.
    /// </summary>
    [Tooltip("The delay between each highlight circle popping up when showing all circles")]
    public float showAllHighlightsDelay = 0.05f;
    /// <summary>
    /// Category used for Ring highlights, and the fallback for Default highlights whose runtime
    /// type has no category of its own.
    /// </summary>
    public string standardHighlightCategoryName;

    [Space]

    [Tooltip("The animation used for popping up the control hud indicators")]
    public HighlightAnimation walkAnimation;
    [Tooltip("The animation used for popping up the highlights")]
    public HighlightAnimation hoverAnimation;
    [Tooltip("The animation used for popping up the highlights when one of them is clicked on")]
    public HighlightAnimation clickAnimation;
    [Tooltip("The animation used for popping up the highlights when the 'Show all' button is clicked")]
    public HighlightAnimation showAllAnimation;
    [Tooltip("The animation used for popping up the highlights when the 'Hide all' button is clicked")]
    public HighlightAnimation hideAllAnimation;
    [Tooltip("The animation used for popping up the highlights when all are enabled and the player hover over " +
             "a particular highlight")]
    public HighlightAnimation hideAllHoverAnimation;
    [Tooltip("The animation used for reducing a highlight when all are enabled and the player stops hovering over it")]
    public HighlightAnimation hideAllExitHoverAnimation;

    [Serializable]
    public class HighlightCategory
    {
        [Tooltip("The interaction type. Must be the same as the class name of the interaction represented.")]
        public string interactionTypeName;
        [Tooltip("The highlight prefab of this interaction type.")]
        public TouchPromptCircle highlightPrefab;
    }

    [Serializable]
    public class HighlightAnimation
    {
        [Tooltip("The animation curve that determines the highlight's scale.")]
        public AnimationCurve scaleCurve;
        [Tooltip("The animation curve that determines the highlight's alpha.")]
        public AnimationCurve alphaCurve;
    }

    /// <summary>
    /// Links a scene Interaction to the ring created for it; the list of these pairs is the only
    /// lookup between the two.
    /// </summary>
    private class HighlightPair
    {
        public Interaction interaction;
        public TouchPromptCircle highlight;

        public HighlightPair(Interaction interaction, TouchPromptCircle highlight)
        {
            this.interaction = interaction;
            this.highlight = highlight;
        }
    }

    /// <summary>
    /// Switches the hover and exit animations to their show-all variants, and is the only state in
    /// which Update starts a hover ring.
    /// </summary>
    private bool showingAllHighlights; //True if we have toggled all highlights to show

    //Pair up interactions with their highlight counterparts
    private List<HighlightPair> interactHighlightPairs = new List<HighlightPair>();

    /// <summary>
    /// Is the player currently hovering over a highlight?
    /// </summary>
    private Interaction hoveredInteraction = null;

    /// <summary>
    /// Any outstanding token blocks every show method and makes Update drop the current hover; the
    /// hover-exit path still runs, so a hovered ring can shrink back.
    /// </summary>
    private TokenCounter hideTokens = new TokenCounter(); //When we call any showing function, check that this is empty first

    /// <summary>
    /// Token held for the H-key toggle, kept so the same token can be removed when the toggle flips
    /// back.
    /// </summary>
    private TokenCounter.Token screenCapToken = null;

    /// <summary>
    /// Callers keep the returned token and pass it to RemoveDisableToken; highlights stay
    /// suppressed until every issued token has been removed.
    /// </summary>
    public TokenCounter.Token AddDisableToken()
    {
        return hideTokens.AddToken();
    }

    public void RemoveDisableToken(TokenCounter.Token token)
    {
        hideTokens.RemoveToken(token);
    }

    /// <summary>
    /// Raised from AnimateShowAllHighlights right after the shuffle, before the first ring is
    /// shown.
    /// </summary>
    public event System.Action onAllHighlightsShown;

    /// <summary>
    /// Registers the singleton and builds rings for the interactions present at load; an
    /// interaction without a pair makes DetermineHighlightType throw.
    /// </summary>
    private void Awake()
    {
        instance = this;

        // FindObjectsOfType returns only active objects, so interactions that are inactive at load
        // get no ring.
        Interaction[] allInteractions = (Interaction[])FindObjectsOfType(typeof(Interaction));

        // All rings and the walk marker are parented under one new scene object.
        Transform parent = new GameObject("Highlights").transform;

        //We can't find the HighlightCategory that represents the specific Interaction type and instantiate its highlight
        //prefab if we're going through the base Interaction class. So we check each subclass, find its corresponding
        //HighlightCategory, and instantiate its highlight from there.
        foreach (Interaction interaction in allInteractions) {
            // Each branch below tests one Highlight value, so at most one ring is created per
            // interaction; a value that none of these branches matches gets no ring.
            if (!interaction.hideModularHighlight) { //If this is false, then we've defined our own highlights elsewhere. Don't create any here.
                if (interaction.highlight == Interaction.Highlight.SwapView) {
                    var swapViewHighlightCategory = highlightCategories.Find((HighlightCategory c) => c.interactionTypeName == "SwapViewInteraction");

                    var newHighlight = Instantiate(swapViewHighlightCategory.highlightPrefab);
                    newHighlight.name = interaction.name + "Highlight";
                    newHighlight.transform.parent = parent;
                    // Rings start fully transparent and become visible only when ShowPrompt
                    // animates them.
                    newHighlight.GetSpriteRenderer().color = new Color(1, 1, 1, 0);

                    interactHighlightPairs.Add(new HighlightPair(interaction, newHighlight));
                }
                if (interaction.highlight == Interaction.Highlight.ExitRight) {
                    var exitSceneHighlightCategory = highlightCategories.Find((HighlightCategory c) => c.interactionTypeName == "EnterOtherSceneInteraction");

                    var newHighlight = Instantiate(exitSceneHighlightCategory.highlightPrefab);
                    newHighlight.name = interaction.name + "Highlight";
                    newHighlight.transform.parent = parent;
                    newHighlight.GetSpriteRenderer().color = new Color(1, 1, 1, 0);

                    interactHighlightPairs.Add(new HighlightPair(interaction, newHighlight));
                }
                if (interaction.highlight == Interaction.Highlight.ExitLeft) {
                    var exitSceneHighlightCategory = highlightCategories.Find((HighlightCategory c) => c.interactionTypeName == "EnterOtherSceneInteraction_left");

                    var newHighlight = Instantiate(exitSceneHighlightCategory.highlightPrefab);
                    newHighlight.name = interaction.name + "Highlight";
                    newHighlight.transform.parent = parent;
                    newHighlight.GetSpriteRenderer().color = new Color(1, 1, 1, 0);

                    interactHighlightPairs.Add(new HighlightPair(interaction, newHighlight));
                }
                if (interaction.highlight == Interaction.Highlight.ExitUp) {
                    var exitSceneHighlightCategory = highlightCategories.Find((HighlightCategory c) => c.interactionTypeName == "EnterOtherSceneInteraction_up");

                    var newHighlight = Instantiate(exitSceneHighlightCategory.highlightPrefab);
                    newHighlight.name = interaction.name + "Highlight";
                    newHighlight.transform.parent = parent;
                    newHighlight.GetSpriteRenderer().color = new Color(1, 1, 1, 0);

                    interactHighlightPairs.Add(new HighlightPair(interaction, newHighlight));
                }
                if (interaction.highlight == Interaction.Highlight.ExitDown) {
                    var exitSceneHighlightCategory = highlightCategories.Find((HighlightCategory c) => c.interactionTypeName == "EnterOtherSceneInteraction_down");

                    var newHighlight = Instantiate(exitSceneHighlightCategory.highlightPrefab);
                    newHighlight.name = interaction.name + "Highlight";
                    newHighlight.transform.parent = parent;
                    newHighlight.GetSpriteRenderer().color = new Color(1, 1, 1, 0);

                    interactHighlightPairs.Add(new HighlightPair(interaction, newHighlight));
                }
                if (interaction.highlight == Interaction.Highlight.StairsUp) {
                    var exitSceneHighlightCategory = highlightCategories.Find((HighlightCategory c) => c.interactionTypeName == "stairs_up");

                    var newHighlight = Instantiate(exitSceneHighlightCategory.highlightPrefab);
                    newHighlight.name = interaction.name + "Highlight";
                    newHighlight.transform.parent = parent;
                    newHighlight.GetSpriteRenderer().color = new Color(1, 1, 1, 0);

                    interactHighlightPairs.Add(new HighlightPair(interaction, newHighlight));
                }
                if (interaction.highlight == Interaction.Highlight.StairsDown) {
                    var exitSceneHighlightCategory = highlightCategories.Find((HighlightCategory c) => c.interactionTypeName == "stairs_down");

                    var newHighlight = Instantiate(exitSceneHighlightCategory.highlightPrefab);
                    newHighlight.name = interaction.name + "Highlight";
                    newHighlight.transform.parent = parent;
                    newHighlight.GetSpriteRenderer().color = new Color(1, 1, 1, 0);

                    interactHighlightPairs.Add(new HighlightPair(interaction, newHighlight));
                }
                if (interaction.highlight == Interaction.Highlight.Ring) {
                    var inspectInteractionHighlightCategory = highlightCategories.Find((HighlightCategory c) => c.interactionTypeName == standardHighlightCategoryName);

                    var newHighlight = Instantiate(inspectInteractionHighlightCategory.highlightPrefab);
                    newHighlight.name = interaction.name + "Highlight";
                    newHighlight.transform.parent = parent;
                    newHighlight.GetSpriteRenderer().color = new Color(1, 1, 1, 0);

                    interactHighlightPairs.Add(new HighlightPair(interaction, newHighlight));
                }
                if (interaction.highlight == Interaction.Highlight.Speech) {
                    var speechHighlightCategory = highlightCategories.Find((HighlightCategory c) => c.interactionTypeName == "SpeakInteraction");

                    var newHighlight = Instantiate(speechHighlightCategory.highlightPrefab);
                    newHighlight.name = interaction.name + "Highlight";
                    newHighlight.transform.parent = parent;
                    newHighlight.GetSpriteRenderer().color = new Color(1, 1, 1, 0);

                    interactHighlightPairs.Add(new HighlightPair(interaction, newHighlight));
                }
                if (interaction.highlight == Interaction.Highlight.GavinLift) {
                    var gavinLiftHighlightCategory = highlightCategories.Find((HighlightCategory c) => c.interactionTypeName == "GavinLiftInteraction");

                    var newHighlight = Instantiate(gavinLiftHighlightCategory.highlightPrefab);
                    newHighlight.name = interaction.name + "Highlight";
                    newHighlight.transform.parent = parent;
                    newHighlight.GetSpriteRenderer().color = new Color(1, 1, 1, 0);

                    interactHighlightPairs.Add(new HighlightPair(interaction, newHighlight));
                }
                if (interaction.highlight == Interaction.Highlight.GavinPlace) {
                    var gavinPlaceHighlightCategory = highlightCategories.Find((HighlightCategory c) => c.interactionTypeName == "GavinPlaceInteraction");

                    var newHighlight = Instantiate(gavinPlaceHighlightCategory.highlightPrefab);
                    newHighlight.name = interaction.name + "Highlight";
                    newHighlight.transform.parent = parent;
                    newHighlight.GetSpriteRenderer().color = new Color(1, 1, 1, 0);

                    interactHighlightPairs.Add(new HighlightPair(interaction, newHighlight));
                }
                if (interaction.highlight == Interaction.Highlight.GavinClick) {
                    var gavinClickHighlightCategory = highlightCategories.Find((HighlightCategory c) => c.interactionTypeName == "SelectGavinInteraction");

                    var newHighlight = Instantiate(gavinClickHighlightCategory.highlightPrefab);
                    newHighlight.name = interaction.name + "Highlight";
                    newHighlight.transform.parent = parent;
                    newHighlight.GetSpriteRenderer().color = new Color(1, 1, 1, 0);

                    interactHighlightPairs.Add(new HighlightPair(interaction, newHighlight));
                }
                if (interaction.highlight == Interaction.Highlight.Hidden) {
                    var hiddenHighlightCategory = highlightCategories.Find((HighlightCategory c) => c.interactionTypeName == "HiddenInteraction");

                    var newHighlight = Instantiate(hiddenHighlightCategory.highlightPrefab);
                    // Hidden and Aim rings keep the interaction's own name, without the Highlight
                    // suffix that the other branches add.
                    newHighlight.name = interaction.name;
                    newHighlight.transform.parent = parent;
                    newHighlight.GetSpriteRenderer().color = new Color(1, 1, 1, 0);

                    interactHighlightPairs.Add(new HighlightPair(interaction, newHighlight));
                }
                if (interaction.highlight == Interaction.Highlight.Aim) {
                    var aimHighlightCategory = highlightCategories.Find((HighlightCategory c) => c.interactionTypeName == "AimInteraction");

                    var newHighlight = Instantiate(aimHighlightCategory.highlightPrefab);
                    newHighlight.name = interaction.name;
                    newHighlight.transform.parent = parent;
                    newHighlight.GetSpriteRenderer().color = new Color(1, 1, 1, 0);

                    interactHighlightPairs.Add(new HighlightPair(interaction, newHighlight));
                }

                if (interaction.highlight == Interaction.Highlight.Default) {
                    // Looks up the category by the runtime type's full name from ToString, which
                    // includes any namespace; a subclass with no entry of its own falls back to
                    // the standard category below.
                    var highlightCategory = highlightCategories.Find((HighlightCategory c) => c.interactionTypeName == interaction.GetType().ToString());

                    if (highlightCategory == null) {
                        highlightCategory = highlightCategories.Find((HighlightCategory c) => c.interactionTypeName == standardHighlightCategoryName);
                    }

                    // If neither lookup matched, highlightCategory is null here and this line
                    // throws.
                    var newHighlight = Instantiate(highlightCategory.highlightPrefab);
                    newHighlight.name = interaction.name + "Highlight";
                    newHighlight.transform.parent = parent;
                    newHighlight.GetSpriteRenderer().color = new Color(1, 1, 1, 0);

                    interactHighlightPairs.Add(new HighlightPair(interaction, newHighlight));
                }
            }
        }

        walkHighlight = Instantiate(walkHighlightPrefab);
        walkHighlight.transform.parent = parent;
    }

    /// <summary>
    /// Starts the key poll. Because the screen-capture flag is static, a manager that starts in a
    /// new scene while the flag is on takes its own token at once.
    /// </summary>
    private void Start ()
    {
        StartCoroutine(CheckForInput());

        if (highlightsDisabledForScreenCap) {
            screenCapToken = AddDisableToken();
        }
    }

    /// <summary>
    /// Loops for the component's lifetime; yield return 0 resumes on the next frame, so the key is
    /// checked once per frame.
    /// </summary>
    private IEnumerator CheckForInput()
    {
        while (true) {
            if (Input.GetKeyDown(KeyCode.H)) {
                // Turning the flag on adds a token and turning it off removes that same token, so
                // every token this toggle adds is matched by exactly one removal.
                highlightsDisabledForScreenCap = !highlightsDisabledForScreenCap;
                if (highlightsDisabledForScreenCap) {
                    screenCapToken = AddDisableToken();
                } else {
                    RemoveDisableToken(screenCapToken);
                    screenCapToken = null;
                }
            }
            yield return 0;
        }
    }

    /// <summary>
    /// Does nothing while any token is held; otherwise picks the run or walk sprite and replays
    /// walkAnimation at worldPos.
    /// </summary>
    public void ShowWalkHighlight(Vector2 worldPos, bool isRunning) {
        if (!hideTokens.Empty) {
            return;
        }
        if (isRunning) {
            walkHighlight.ChangeSprite(runHighlightSprite);
        } else {
            walkHighlight.ChangeSprite(walkHighlightSprite);
        }
        walkHighlight.ShowPrompt(worldPos, walkAnimation);
    }

    /// <summary>
    /// Static, so the hidden state survives scene loads that create a fresh manager.
    /// </summary>
    private static bool highlightsDisabledForScreenCap = false;

    /// <summary>
    /// Checks whether the player is hovering over a highlight
    /// </summary>
    private void Update ()
    {
        // While input is disabled or a token is held, any current hover shrinks back and no new
        // hover can start.
        if ((TouchManager.instance != null && TouchManager.instance.InputDisabled) || !hideTokens.Empty) {
            instance.DisableHoverInteractHighlight(hoveredInteraction);
            return;
        }

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Casts from the camera through the cursor and collects every 2D collider along the ray,
        // not only the nearest.
        RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction); //We need to check if the mouse passed over our interact touchpromptr's collider

        bool hoverOverAny = false;
        foreach (RaycastHit2D hit in hits) {
            Interaction interact = hit.collider.GetComponent<Interaction>(); //If we are hovering over the interaction

            if (interact != null) {
                // A hover ring starts only while show-all is active, the primary button is held
                // and the interaction has a ring. Because the first match sets hoveredInteraction,
                // later hits in the same frame start nothing.
                if (hoveredInteraction == null && Input.GetMouseButton(0) && showingAllHighlights && GetTouchCircleForInteraction(interact) != null) {
                    ShowHoverInteractHighlight(interact);
                }
            }
            // The current hover survives only if its interaction is among this frame's hits;
            // otherwise it is exited below.
            if (interact == hoveredInteraction) {
                hoverOverAny = true;
            }
        }
        if (!hoverOverAny) {
            DisableHoverInteractHighlight(hoveredInteraction);
        }
    }

    /// <summary>
    /// A zero direction turns the cast into a point test at worldPoint. The first hit carrying an
    /// Interaction wins, whether or not a ring was built for it.
    /// </summary>
    public bool IsPointOverHighlight(Vector3 worldPoint, out Interaction interaction)
    {
        RaycastHit2D[] hits = Physics2D.RaycastAll(worldPoint, Vector2.zero);
        foreach (RaycastHit2D hit in hits) {
            interaction = hit.collider.GetComponent<Interaction>();
            if (interaction != null) {
                return true;
            }
        }
        interaction = null;
        return false;
    }

    /// <summary>
    /// Shows a highlight of the specified target
    /// </summary>
    public void ShowInteractHighlight(Interaction interaction)
    {
        if (!hideTokens.Empty) {
            return;
        }
        // The tap response plays the click animation and sound even while show-all is on.
        TouchPromptCircle highlight = DetermineHighlightType(interaction);
        highlight.ShowPrompt(interaction.transform.GetPosition2D(), clickAnimation);
        // Clearing the hover stops Update from playing an exit animation over the click animation
        // on the next frame.
        hoveredInteraction = null;
        PlayTapSound();
    }

    /// <summary>
    /// Records the hovered interaction before animating, so Update and
    /// DisableHoverInteractHighlight know which ring to shrink.
    /// </summary>
    public void ShowHoverInteractHighlight(Interaction interaction)
    {
        if (!hideTokens.Empty) {
            return;
        }
        TouchPromptCircle highlight = DetermineHighlightType(interaction);
        hoveredInteraction = interaction;
        if (showingAllHighlights) {
            highlight.ShowPrompt(interaction.transform.GetPosition2D(), hideAllHoverAnimation);
        } else {
            highlight.ShowPrompt(interaction.transform.GetPosition2D(), hoverAnimation);
        }
    }

    /// <summary>
    /// Returns early when nothing is hovered, so the calls Update makes every frame do nothing most
    /// of the time; otherwise it plays the exit variant for the current mode.
    /// </summary>
    public void DisableHoverInteractHighlight(Interaction interaction)
    {
        if (hoveredInteraction == null) {
            return;
        }
        TouchPromptCircle highlight = DetermineHighlightType(interaction);
        hoveredInteraction = null;
        if (showingAllHighlights) {
            // In show-all mode the ring animates back to its show-all state instead of going away.
            highlight.ShowPrompt(interaction.transform.GetPosition2D(), hideAllExitHoverAnimation);
        } else {
            highlight.OnHoverExitPrompt(interaction.transform.GetPosition2D());
        }
    }

    /// <summary>
    /// ShowAllInteractHighlights sets this to true; nothing in this class sets it back to false.
    /// </summary>
    public bool highlighted = false;

    /// <summary>
    /// Determines the type of highlight to show based on the type of interaction passed in
    /// </summary>
    private TouchPromptCircle DetermineHighlightType(Interaction interaction)
    {
        // Find returns null for an interaction with no pair, and reading highlight then throws, so
        // callers must pass interactions that got a ring in Awake. GetTouchCircleForInteraction is
        // the form that returns null instead.
        return interactHighlightPairs.Find((HighlightPair h) => h.interaction == interaction).highlight;
    }

    private void PlayTapSound()
    {
        // Played at the world origin, not at the tapped interaction.
        AudioPool.PlayAudio(singleTapClip, Vector3.zero, singleTapVolume);
    }

    /// <summary>
    /// Shuffles all of the interactions and their highlights; then they pop in and out of existence randomly to draw
    /// attention to interactable objects
    /// </summary>
    public void ShowAllInteractHighlights()
    {
        if (!hideTokens.Empty) {
            return;
        }
        hoveredInteraction = null;
        highlighted = true;
        showingAllHighlights = true;

        // Restarting by name drops a half-finished pass, so repeated presses reshuffle and start
        // over instead of running two passes at once.
        StopCoroutine("AnimateShowAllHighlights"); //Stop the "show all" coroutine if it's already going
        StartCoroutine("AnimateShowAllHighlights");
    }

    public void HideAllInteractHighlights()
    {
        if (!hideTokens.Empty) {
            return;
        }
        // Stopping the staggered pass keeps rings it has not reached yet from popping up after the
        // hide begins.
        showingAllHighlights = false;
        StopCoroutine("AnimateShowAllHighlights");
        foreach (HighlightPair pair in interactHighlightPairs) {
            // The hovered ring is skipped, so the ring under the cursor does not shrink.
            if (pair.interaction.clickable && pair.interaction.activated && hoveredInteraction != pair.interaction) {
                pair.highlight.ShowPrompt(pair.interaction.transform.GetPosition2D(), hideAllAnimation);
            }
        }
    }

    /// <summary>
    /// Show each interactive object's associated highlight after a very short delay
    /// </summary>
    private IEnumerator AnimateShowAllHighlights()
    {
        // Reshuffles the shared list in place, so each press shows the rings in a new random
        // order.
        interactHighlightPairs.FisherYatesShuffle();
        if (onAllHighlightsShown != null) {
            onAllHighlightsShown();
        }

        foreach (HighlightPair pair in interactHighlightPairs) {
            // Only clickable, activated interactions are shown, and skipped ones add no delay.
            if (pair.interaction.clickable && pair.interaction.activated && pair.interaction != hoveredInteraction) {
                pair.highlight.ShowPrompt(pair.interaction.transform.GetPosition2D(), showAllAnimation);
                yield return new WaitForSeconds(showAllHighlightsDelay);
            }
        }
    }

    /// <summary>
    /// Hides all highlights
    /// </summary>
    public void DisableAllHighlights()
    {
        // Only the show-all pass is stopped; the CheckForInput loop started in Start keeps running.
        StopCoroutine("AnimateShowAllHighlights"); //Stop the showAllCoroutine, if we're in the middle of the invoking that coroutine
        foreach (HighlightPair highlightPair in interactHighlightPairs) {
            // Rings are hidden at once by switching off their renderers, with no animation.
            highlightPair.highlight.GetSpriteRenderer().enabled = false;
        }
    }

    /// <summary>
    /// Gets the highlight corresponding to the Interaction, or null if cannot be found
    /// </summary>
    public TouchPromptCircle GetTouchCircleForInteraction(Interaction interaction)
    {
        // Linear search over the pairs; returns null instead of throwing when the interaction has
        // none.
        HighlightPair pair = interactHighlightPairs.Find(
            (HighlightPair findPair) => findPair.interaction == interaction);

        if (pair != null) {
            return pair.highlight;
        }

        return null;
    }
}
