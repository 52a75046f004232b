/// <summary>
/// The tutorial's dialogue: one block of sentences per dialogue phase, in order.
/// </summary>
public static class TextRepository
{
    /// <summary>
    /// Each inner array has the shape TextManager.setSentences takes. startText shows its first
    /// sentence and each Space press shows the next, so a block of two sentences closes on the
    /// second press, and an empty block closes the box at once. The keys named here are the ones
    /// the code reads: Space in TextManager, and the right mouse button and E in TutorialAbilities.
    /// Changing a key means changing its sentence too.
    /// </summary>
    public static string[][] TutorialText = new string[][] {
        new string[] {
            "Welcome to the dungeon. Press Space to read on.",
            "Move with W, A, S and D. Head east through the door.",
        },
        new string[] {
            "The doors have shut behind you, and something stirs in this room.",
            "You have no weapon yet. Keep to the top of the room and reach its east end.",
        },
        new string[] {
            "Not that way! Stay away from the enemy until you are armed.",
        },
        new string[] {
            "You found a blaster. Aim with the mouse and shoot with the left button.",
            "Each shot takes a round; R reloads. Defeat the enemy.",
        },
        new string[] {
            "Well done. The doors are open again: go on east.",
        },
        new string[] {
            "Hold the right mouse button on an object to drag it. Dragging costs force.",
            "Drag the three barrels onto the line in front of you.",
        },
        new string[] {
            "Not yet! Place the barrels first.",
        },
        new string[] {
            "Good. Now take cover: something is coming.",
        },
        new string[] {
            "They are lined up. Drag the red barrel down into them.",
        },
        new string[] {
            "Red barrels explode when hit. The way east is open.",
        },
        new string[] {
            "Press E to teleport to the pointer. It costs force too.",
            "Teleport back to the room where you started.",
        },
        new string[] {
            "A door has opened to the west. Walk through it.",
        },
        new string[] {
            "The exit is ahead. Step onto it to reach the first floor.",
        },
    };
}
