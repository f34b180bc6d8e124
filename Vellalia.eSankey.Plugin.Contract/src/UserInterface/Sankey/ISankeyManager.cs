/*
 * Provides Sankey data per document and arrow as ISankeyFlow items, built from a string-keyed
 * parameter dictionary. It also gives the selected provider id and paired changing and changed
 * events for data and mode.
 */
using System;
using System.Collections.Generic;
using Vellalia.eSankey.Plugin.Contract.DomainModel;
using Vellalia.eSankey.Plugin.Contract.DomainModel.Document;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.Sankey
{
    public interface ISankeyManager
    {
        event EventHandler<SankeyDataChangingEventArgs> SankeyDataChanging;
        event EventHandler<SankeyDataChangedEventArgs> SankeyDataChanged;
        event EventHandler<SankeyModeChangingEventArgs> SankeyModeChanging;
        event EventHandler<SankeyModeChangedEventArgs> SankeyModeChanged;
        IEnumerable<ISankeyFlow> GetFlows(DocumentId documentId, ArrowId arrowId, IDictionary<string, object> parameters);
        string GetSelectedProviderId(DocumentId documentId);
    }
}
