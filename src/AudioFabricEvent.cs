/// <summary>
/// Maps audio game-event enum values to event name strings through one static array indexed by the
/// enum's integer value. The table is filled once, when the class's static fields are initialized,
/// by resolving each entry through StringLookup.Lookup, so later calls only do an array read. Name
/// casts the enum to int and returns the entry at that position. Because the mapping is purely
/// positional, the order of StringEvents and the numeric values of AudioFabricGameEvents must stay
/// in step. An entry added, removed or moved in one without the other shifts every later name onto
/// the wrong event.
/// </summary>
public class AudioFabricEvent
{
    /// <summary>
    /// Built by the static field initializer, so every lookup runs no later than the first access
    /// to StringEvents or Name. A failure in any one of them surfaces as a
    /// TypeInitializationException that leaves the whole class unusable. Position is the key:
    /// element 0 answers enum value 0, element 1 value 1, and so on, with no gaps. The field is
    /// public and not readonly, so assigning a new array or changing an element is seen by every
    /// later Name call. A new event goes at the position matching its enum value.
    /// </summary>
    public static string[] StringEvents = new[] {
        StringLookup.Lookup(1458737413), StringLookup.Lookup(1458737502), StringLookup.Lookup(1458737325), StringLookup.Lookup(1458737282), StringLookup.Lookup(1458737370),
        StringLookup.Lookup(1458737354), StringLookup.Lookup(1458737186), StringLookup.Lookup(1458737274), StringLookup.Lookup(1458737224), StringLookup.Lookup(1458738077),
        StringLookup.Lookup(1458738156), StringLookup.Lookup(1458737982), StringLookup.Lookup(1458737930), StringLookup.Lookup(1458738019), StringLookup.Lookup(1458737851),
        StringLookup.Lookup(1458737813), StringLookup.Lookup(1458737899), StringLookup.Lookup(1458737856), StringLookup.Lookup(1458737689), StringLookup.Lookup(1458737782),
        StringLookup.Lookup(1458737732), StringLookup.Lookup(1458738578), StringLookup.Lookup(1458738564), StringLookup.Lookup(1458738668), StringLookup.Lookup(1458738641),
        StringLookup.Lookup(1458738490), StringLookup.Lookup(1458738465), StringLookup.Lookup(1458738440), StringLookup.Lookup(1458738558), StringLookup.Lookup(1458738535),
        StringLookup.Lookup(1458738500), StringLookup.Lookup(1458738328), StringLookup.Lookup(1458738424), StringLookup.Lookup(1458738397), StringLookup.Lookup(1458738225),
        StringLookup.Lookup(1458738195), StringLookup.Lookup(1458738293), StringLookup.Lookup(1458738263), StringLookup.Lookup(1458738244), StringLookup.Lookup(1458739111),
        StringLookup.Lookup(1458739078), StringLookup.Lookup(1458739161), StringLookup.Lookup(1458739146), StringLookup.Lookup(1458738971), StringLookup.Lookup(1458739048),
        StringLookup.Lookup(1458738873), StringLookup.Lookup(1458738862), StringLookup.Lookup(1458738830), StringLookup.Lookup(1458738934), StringLookup.Lookup(1458738897),
        StringLookup.Lookup(1458738738), StringLookup.Lookup(1458738706), StringLookup.Lookup(1458738797), StringLookup.Lookup(1458739642), StringLookup.Lookup(1458739613),
        StringLookup.Lookup(1458739696), StringLookup.Lookup(1458739670), StringLookup.Lookup(1458739501), StringLookup.Lookup(1458739460), StringLookup.Lookup(1458739548),
        StringLookup.Lookup(1458739387), StringLookup.Lookup(1458739367), StringLookup.Lookup(1458739340), StringLookup.Lookup(1458739432), StringLookup.Lookup(1458739412),
        StringLookup.Lookup(1458739259), StringLookup.Lookup(1458739231), StringLookup.Lookup(1458739316), StringLookup.Lookup(1458739275), StringLookup.Lookup(1458740143),
        StringLookup.Lookup(1458740217), StringLookup.Lookup(1458740179), StringLookup.Lookup(1458740010), StringLookup.Lookup(1458739973), StringLookup.Lookup(1458740074),
        StringLookup.Lookup(1458740045), StringLookup.Lookup(1458739884), StringLookup.Lookup(1458739855), StringLookup.Lookup(1458739955), StringLookup.Lookup(1458739942),
        StringLookup.Lookup(1458739905), StringLookup.Lookup(1458739757), StringLookup.Lookup(1458739718), StringLookup.Lookup(1458739796),
        StringLookup.Lookup(1458740671), StringLookup.Lookup(1458740633), StringLookup.Lookup(1458740610), StringLookup.Lookup(1458740719), StringLookup.Lookup(1458740684),
        StringLookup.Lookup(1458740513), StringLookup.Lookup(1458740482), StringLookup.Lookup(1458740583), StringLookup.Lookup(1458740414), StringLookup.Lookup(1458740361),
        StringLookup.Lookup(1458740448), StringLookup.Lookup(1458740423), StringLookup.Lookup(1458740258), StringLookup.Lookup(1458740235), StringLookup.Lookup(1458740350),
        StringLookup.Lookup(1458740312), StringLookup.Lookup(1458740291), StringLookup.Lookup(1458741162), StringLookup.Lookup(1458741137), StringLookup.Lookup(1458741242), StringLookup.Lookup(1458741209),
        StringLookup.Lookup(1458741187), StringLookup.Lookup(1458741032), StringLookup.Lookup(1458741022), StringLookup.Lookup(1458741116), StringLookup.Lookup(1458741088), StringLookup.Lookup(1458741064),
        StringLookup.Lookup(1458740916), StringLookup.Lookup(1458740893), StringLookup.Lookup(1458740865), StringLookup.Lookup(1458740983), StringLookup.Lookup(1458740947), StringLookup.Lookup(1458740794),
        StringLookup.Lookup(1458740770), StringLookup.Lookup(1458740748), StringLookup.Lookup(1458740852), StringLookup.Lookup(1458740831), StringLookup.Lookup(1458741681), StringLookup.Lookup(1458741659),
        StringLookup.Lookup(1458741638), StringLookup.Lookup(1458741728), StringLookup.Lookup(1458741696), StringLookup.Lookup(1458741555), StringLookup.Lookup(1458741540), StringLookup.Lookup(1458741619),
        StringLookup.Lookup(1458741599), StringLookup.Lookup(1458741573), StringLookup.Lookup(1458741413), StringLookup.Lookup(1458741381), StringLookup.Lookup(1458741477), StringLookup.Lookup(1458741441),
        StringLookup.Lookup(1458741283), StringLookup.Lookup(1458741253), StringLookup.Lookup(1458741351), StringLookup.Lookup(1458741317), StringLookup.Lookup(1458742181), StringLookup.Lookup(1458742148),
        StringLookup.Lookup(1458742247), StringLookup.Lookup(1458742214), StringLookup.Lookup(1458742053), StringLookup.Lookup(1458742038), StringLookup.Lookup(1458742131), StringLookup.Lookup(1458742106),
        StringLookup.Lookup(1458742082), StringLookup.Lookup(1458741935), StringLookup.Lookup(1458741910), StringLookup.Lookup(1458742014), StringLookup.Lookup(1458741979), StringLookup.Lookup(1458741954),
        StringLookup.Lookup(1458741802), StringLookup.Lookup(1458741778), StringLookup.Lookup(1458741881), StringLookup.Lookup(1458741870),
        StringLookup.Lookup(1458741846), StringLookup.Lookup(1458742709), StringLookup.Lookup(1458742672), StringLookup.Lookup(1458742780), StringLookup.Lookup(1458742758), StringLookup.Lookup(1458742735), StringLookup.Lookup(1458742582),
        StringLookup.Lookup(1458742547), StringLookup.Lookup(1458742654), StringLookup.Lookup(1458742619), StringLookup.Lookup(1458742598), StringLookup.Lookup(1458742434), StringLookup.Lookup(1458742400), StringLookup.Lookup(1458742519),
        StringLookup.Lookup(1458742491), StringLookup.Lookup(1458742467), StringLookup.Lookup(1458742312), StringLookup.Lookup(1458742290), StringLookup.Lookup(1458742394), StringLookup.Lookup(1458742383), StringLookup.Lookup(1458742353),
        StringLookup.Lookup(1458742343), StringLookup.Lookup(1458743215), StringLookup.Lookup(1458743181), StringLookup.Lookup(1458743273), StringLookup.Lookup(1458743250)
    };

    /// <summary>
    /// Returns the name by direct array index, with no range check of its own. An enum value whose
    /// integer is negative or at least StringEvents.Length, such as one cast from an out-of-range
    /// int, makes the indexer throw IndexOutOfRangeException rather than return null or an empty
    /// name. For a value inside the range, the result is whatever string sits at that position. A
    /// table out of step with the enum therefore returns another event's name silently instead of
    /// failing. The cast is a plain numeric conversion, so each call costs one array read.
    /// </summary>
    public static string Name(AudioFabricGameEvents fabricEvent)
    {
        return StringEvents[(int) fabricEvent];
    }
}
