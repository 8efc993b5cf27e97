/*
 * Opens, fills a party invitation view and binds object data.
 */
using Mothership.GUI.Party;

interface IPartyInvitationHandler
{
    void Open();
    void Populate( PartyInvitationDialogView view );
    void Bind( object data );
}
