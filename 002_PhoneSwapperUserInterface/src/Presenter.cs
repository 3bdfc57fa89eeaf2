/*
 * Base for screen presenters: SetView stores the view before calling AttachToView, so subclasses
 * can rely on View being set when they subscribe to its events.
 */
namespace PhoneSwapper.UserInterface {
    public abstract class Presenter<TScreenInterface> {
        protected TScreenInterface View;

        public virtual void SetView(TScreenInterface platformImplementation) {
            View = platformImplementation;
            AttachToView();
        }

        protected abstract void AttachToView();
    }
}
