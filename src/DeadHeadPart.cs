/*
 * Makes a head part draggable with NGUI and snaps it onto colliders tagged as mount points, asking
 * the shared InventoryGUIDeadHeadPanel which points are free. Each mount name, including the
 * dragged state, maps to its own sprite, collider, panel depth and placement lines. Starting a
 * drag releases the current mount. A drop claims a free point, sends the part back to its start
 * when the point can't be claimed, or leaves it loose.
 */
using UnityEngine;

public class DeadHeadPart : UIDragDropItem
{
    private const string mountTag = "DeadHeadMountPoint";
    public const string draggedName = "Dragged";
    /// <summary>
    /// Holds either a mount point name or draggedName; CorrectlyMounted compares it with
    /// correctMappings.
    /// </summary>
    public string MountedTo = draggedName;
    private Transform mountPoint;
    [System.Serializable]
    public class MountSpriteMapping
    {
        public UI2DSprite sprite;
        public string mountName;
        public Dialogue[] dialogueOnPlacement;
        //Used to determine sense of the head being mounted across from the player.
        public int depth;
    }
    /// <summary>
    /// Must contain an entry for draggedName and one for each mount point name, because Mount uses
    /// Enumerable.First, which throws when nothing matches.
    /// </summary>
    public MountSpriteMapping[] mappings;
    public string[] correctMappings;
    private UI2DSprite currentSprite;
    private MountSpriteMapping currentMapping;
    private UIPanel partPanel;
    private int defaultDepth;
    private Vector3 dragStartPosition;
    private string dragStartMount;
    /// <summary>
    /// Collider of the sprite now shown; Mount keeps only this one enabled, so hits follow the
    /// visible sprite.
    /// </summary>
    private Collider activeCollider;
    private void Awake()
    {
        partPanel = GetComponent<UIPanel>();
    }
    protected override void Start()
    {
        base.Start();
    }
    public bool CorrectlyMounted
    {
        get
        {
            foreach (string mount in correctMappings)
            {
                if (mount == MountedTo) return true;
            }
            return false;
        }
    }
    /// <summary>
    /// Remembers the last tagged collider that the panel still lets be claimed; OnTriggerExit
    /// clears it on leaving any mount point, not only the one remembered.
    /// </summary>
    private void OnTriggerStay(UnityEngine.Collider collider)
    {
        if (collider.CompareTag(mountTag) && InventoryGUIDeadHeadPanel.instance.CanClaimMountPoint(collider.name))
        {
            mountPoint = collider.transform;
        }
    }
    private void OnTriggerExit(UnityEngine.Collider collider)
    {
        if (collider.CompareTag(mountTag))
        {
            mountPoint = null;
        }
    }
    public void Mount(string mountName)
    {
        if (currentSprite != null)
            currentSprite.enabled = false;
        currentMapping = System.Linq.Enumerable.First(mappings, m => m.mountName == mountName);
        currentSprite = currentMapping.sprite;
        currentSprite.enabled = true;
        if (activeCollider != null)
            activeCollider.enabled = false;
        MountedTo = mountName;
        if (partPanel == null)
        {
            partPanel = GetComponent<UIPanel>();
        }
        // A depth for each mapping lets a part on a far mount sort behind nearer ones.
        partPanel.depth = currentMapping.depth;
        activeCollider = currentSprite.GetComponent<Collider>();
        activeCollider.enabled = true;
    }
    protected override void OnDragDropStart()
    {
        dragStartMount = MountedTo;
        if (MountedTo != draggedName)
        {
            InventoryGUIDeadHeadPanel.instance.ReleaseMountPoint(MountedTo);
            InventoryGUIDeadHeadPanel.instance.takeSound.PlaySound();
        }
        dragStartPosition = transform.position;
        // Raises the panel to depth 30 while dragging, so the part draws above the mounted parts.
        partPanel.depth = 30;
        MountedTo = draggedName;
        base.OnDragDropStart();
        Mount(draggedName);
    }
    protected override void OnDragDropRelease(GameObject surface)
    {
        base.OnDragDropRelease(surface);
        if (mountPoint != null && InventoryGUIDeadHeadPanel.instance.CanClaimMountPoint(mountPoint.name))
        {
            transform.position = mountPoint.position;
            Mount(mountPoint.name);
            InventoryGUIDeadHeadPanel.instance.ClaimMountPoint(mountPoint.name);
            InventoryGUIDeadHeadPanel.instance.putSound.PlaySound();
            // Random.Range with int bounds excludes the upper bound, so every line can be picked;
            // an empty array makes this index throw.
            var dialogue = currentMapping.dialogueOnPlacement[Random.Range(0, currentMapping.dialogueOnPlacement.Length)];
            CharacterManager.instance.interactiveCharacter.RunDialogue(dialogue);
        }
        else if (mountPoint != null)
        {
            transform.position = dragStartPosition;
            Mount(dragStartMount);
            InventoryGUIDeadHeadPanel.instance.ClaimMountPoint(dragStartMount);
            InventoryGUIDeadHeadPanel.instance.putSound.PlaySound();
        }
        else
        {
            // Dropped away from any mount, the part stays where it was released, in the dragged
            // state.
            Mount(draggedName);
        }
    }
}
