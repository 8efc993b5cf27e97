namespace Svelto.IoC
{
    /// <summary>
    /// Binds contracts to the way their instances are made, builds them and fills the [Inject]
    /// members of objects made elsewhere.
    /// </summary>
    public interface IContainer
    {
        IBinder<TContractor> Bind<TContractor>() where TContractor : class;
        void BindSelf<TContractor>() where TContractor : class;
        TContractor Build<TContractor>() where TContractor : class;
        /// <summary>
        /// Fills the [Inject] members of an object made elsewhere and hands it back.
        /// </summary>
        TContractor Inject<TContractor>(TContractor instance);
    }

    public interface IBinder<TContractor> where TContractor : class
    {
        /// <summary>
        /// One instance of TProvider, built on first use and shared by every contract bound to it.
        /// </summary>
        void AsSingle<TProvider>() where TProvider : class, TContractor;
        /// <summary>
        /// The given object, injected on first use.
        /// </summary>
        void AsInstance<TProvider>(TProvider instance) where TProvider : class, TContractor;
        /// <summary>
        /// The provider makes the instance each time one is asked for.
        /// </summary>
        void ToProvider<TProvider>(IProvider<TProvider> provider) where TProvider : class, TContractor;
    }
}
