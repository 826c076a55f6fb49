/*
 * Wraps a merged criteria detail built from several details and, on request, listens for property
 * changes on those source details so the merged detail can be refreshed. Creation builds the
 * merged view model at once but defers the subscription to a callback. SubscribeToUpdates runs
 * that callback only while no subscription is held. Dispose ends the subscription and disposes the
 * merged detail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using GARSALIA.Core;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.BusinessLogic.Factory.Tolerance;

namespace UI.BusinessLogic.ViewModels.Criteria.Factories
{
    public class IntersectedCriteriaDetail : IDisposable
    {
        public ICriteriaDetail MultiCriteriaDetail { get; }

        public IntersectedCriteriaDetail(ICriteriaDetail multiCriteriaDetail,
            Func<IDisposable> onSubscribeForUpdates)
        {
            MultiCriteriaDetail = multiCriteriaDetail;
            _onSubscribeForUpdates = onSubscribeForUpdates;
        }

        private readonly Func<IDisposable> _onSubscribeForUpdates;

        private IDisposable _subscriptionForWhenAnUpdateIsNeeded;
        public void SubscribeToUpdates()
        {
            // Guards against double subscription. If the callback is null or returns null, the
            // field stays null and a later call tries again.
            if (_subscriptionForWhenAnUpdateIsNeeded == null)
            {
                _subscriptionForWhenAnUpdateIsNeeded = _onSubscribeForUpdates?.Invoke();
            }
        }

        /// <summary>
        /// The merged detail is disposed here, so the wrapper owns it; the source details are not
        /// disposed.
        /// </summary>
        public void Dispose()
        {
            _subscriptionForWhenAnUpdateIsNeeded?.Dispose();
            MultiCriteriaDetail.Dispose();
        }

        public static IntersectedCriteriaDetail Create(IFacade facade,
            List<ICriteriaDetail> criteriaDetails, Action<IRefreshable> onRefresh)
        {
            ICriteriaDetail CreateIntersectedCriteriaDetail(IFacade facade,
                List<ICriteriaDetail> criteriaDetails)
            {
                var criteriaDisplayFactory =
                    CriteriaDisplayMultiFactoryBuilder.Create(facade, criteriaDetails.GetCriteriaFactories());
                var toleranceDisplayMultiFactory =
                    ToleranceDisplayMultiFactoryBuilder.Create(facade, criteriaDetails.GetToleranceFactories());
                if (criteriaDisplayFactory is IGdtCriteriaDisplayFactory gdtCriteriaDisplayFactory)
                {
                    return new GDTCriteriaDetailViewModel(facade.RequestRefresh, facade,
                        gdtCriteriaDisplayFactory,
                        toleranceDisplayMultiFactory);
                }

                return new CriteriaDetailViewModel(facade.RequestRefresh, criteriaDisplayFactory,
                    toleranceDisplayMultiFactory);
            }

            IDisposable ListenForUpdates(List<ICriteriaDetail> thingsToListenToUpdatesOn, Action<IRefreshable> onRefresh, 
                IRefreshable instanceToGetRefreshed)
            {
                // Changes from all source details that land within one 20 ms window are collected
                // together, so a burst of edits causes one refresh.
                var batchingWindow = TimeSpan.FromMilliseconds(20);
                var criteriaDetailEvents = thingsToListenToUpdatesOn.ObserveAnyPropertyChanged();
                // Buffer emits at the end of every window even when nothing changed, so empty
                // batches are filtered out and onRefresh runs only after a real change.
                return criteriaDetailEvents
                    .Buffer(batchingWindow)
                    .Where(events => events.Any())
                    .Subscribe(_ =>
                    {
                        // The merged detail is handed to onRefresh rather than refreshed here, so
                        // the caller decides how the refresh is done.
                        onRefresh(instanceToGetRefreshed);
                    });
            }

            var intersectedCriteriaDetail = CreateIntersectedCriteriaDetail(facade, criteriaDetails);
            // Listening starts only when SubscribeToUpdates runs, not at construction.
            return new IntersectedCriteriaDetail(intersectedCriteriaDetail, 
                () => ListenForUpdates(criteriaDetails, onRefresh, intersectedCriteriaDetail));
        }
    }
}
