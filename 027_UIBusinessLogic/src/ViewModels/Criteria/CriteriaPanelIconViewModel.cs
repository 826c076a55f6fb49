/*
 * Picks the header icon resource for a selection of criteria and raises PropertyChanged when it
 * changes. Update first swaps the subscription to IconResource changes on the toy view models in
 * the new selection, then computes the icon. Later icon changes recompute over that same list.
 * Dispose ends the current subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using GARSALIA.Core;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Criteria;

    public class CriteriaPanelIconViewModel : ICriteriaPanelIcon, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the blank template until Update finds a toy with an icon.
        /// </summary>
        private string _headerIconResource = EmptyIconResource;

        private static string EmptyIconResource => "BlankDataTemplate";

        public string Resource
        {
            get => _headerIconResource;
            private set
            {
                if (value == _headerIconResource)
                    return;

                _headerIconResource = value;
                OnPropertyChanged();
            }
        }

        public void Update(List<ICriteria> updatedSelection)
        {
            UpdateHeaderIconSubscriptions(updatedSelection);
            Resource = GetHeaderIcon(updatedSelection);
        }

        private IDisposable? _headerIconSubscription;

        private void UpdateHeaderIconSubscriptions(List<ICriteria> updatedSelection)
        {
            // The previous selection's subscription is ended first, so its icon changes no longer
            // overwrite Resource.
            _headerIconSubscription?.Dispose();
            // The lambda captures this list, so every icon change re-evaluates the whole
            // selection; criteria that are not toy view models are ignored.
            _headerIconSubscription = updatedSelection.OfType<IToyViewModel>().ObserveAnyPropertyChanged()
                .Where(evt => evt.EventArgs.PropertyName == nameof(IToyViewModel.IconResource))
                .Subscribe(_ => Resource = GetHeaderIcon(updatedSelection));
        }

        private static string GetHeaderIcon(List<ICriteria> updatedSelection)
        {
            var toysInSelection = updatedSelection.OfType<IToyViewModel>().ToList();

            var firstIcon = toysInSelection.FirstOrDefault()?.IconResource;

            // For example, icons A and A give A, A and B give the blank template, and one toy
            // gives its own icon; no toys gives the blank template.
            switch (toysInSelection.Count)
            {
                case > 1 when toysInSelection.All(i => i.IconResource == firstIcon):
                    return firstIcon!;
                case 1:
                    return firstIcon!;
                default:
                    return EmptyIconResource;
            }
        }

        public void Dispose()
        {
            _headerIconSubscription?.Dispose();
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string? propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
