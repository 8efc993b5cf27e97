/*
 * Groups one entity's sound timer, event names, audio owner, state data, fade settings and event
 * source into a single node, so sound engines can use them together.
 */
#pragma warning disable 169
#pragma warning disable 414
#pragma warning disable 108
#pragma warning disable 162
internal sealed class SoundNode : Svelto.ECS.NodeWithID {
    public SoundTimer soundTimer;
    public SoundEventNames eventNames;
    public IAudioOwner audioOwner;
    public SoundStateData stateData;
    public SoundFadeSettings fadeSettings;
    public SoundEventSource eventSource;
    public SoundNode() {
    }
}
