/*
 * Holds a model's log text together with the id of the model it belongs to. ModelId is set only by
 * the id constructor and is hidden from property browsers.
 */
using System;
using System.ComponentModel;

namespace Vellalia.eSankey.Calculation.UI.Log
{
    public class LogModel
    {
        /// <summary>
        /// The design-time constructor leaves ModelId null.
        /// </summary>
        [DesignOnly(true)]
        public LogModel()
        {
        }

        public LogModel(ModelId modelId)
        {
            if (modelId == null)
                throw new ArgumentNullException(nameof(modelId));

            ModelId = modelId;
        }

        public string Log { get; set; }

        [Browsable(false)]
        public ModelId ModelId { get; }
    }
}
