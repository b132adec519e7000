/*
 * Holds the two meteors being merged so that one tween callback can hand both on together.
 */
using UnityEngine;

public class MeteorPair
{
    private Meteor[] meteors;
    public Meteor[] Meteors
    {
        get { return meteors; }
    }

    public MeteorPair(Meteor meteor1, Meteor meteor2)
    {
        meteors = new Meteor[2] { meteor1, meteor2 };
    }
}
