/// <summary>
/// Friend list model that reports entries only for section 0, counting headerData once friends is
/// set and returning zero before that.
/// </summary>
internal sealed class FriendFilterState : FriendListModel {
    public FriendFilterState(ServiceContext context, Svelto.ServiceLayer.IServiceRequestFactory requestFactory, ImageLoader imageLoader, AvatarObserverHub observerHub) : base(context, requestFactory, imageLoader, observerHub) {
    }
    public override int GetCount(int section) {
        if (section == 0) {
            if (friends == null) {
                return 0;
            }
            return headerData.Count;
        }
        // Every section other than 0 is reported as empty.
        return 0;
    }
}
