/*
 * Specializes GenericMouseEvent for Meteor so that handlers receive the clicked Meteor.
 */
using SelbeRio.Events;

public class MeteorMouseEvent : GenericMouseEvent<Meteor>
{

}
