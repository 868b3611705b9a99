/*
 * Holds a Pug and a BuddyManager, both set in the constructor and exposed read-only through
 * private setters.
 */
using UnityEngine;

public class GuiModel : Model
{
    public GuiModel(Pug pug, BuddyManager buddyManager)
    {
        this.pug = pug;
        this.buddyManager = buddyManager;
    }

    public Pug pug { get; private set; }
    public BuddyManager buddyManager {get;private set;}
}
