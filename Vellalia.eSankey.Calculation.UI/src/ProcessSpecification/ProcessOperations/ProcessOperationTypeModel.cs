/*
 * Describes one selectable kind of process operation for display. Its id, name and sort order are
 * fixed, while its image and description depend on the specification direction. SetDirection looks
 * the direction up in the per-direction payloads. When it finds a payload, it copies the image and
 * description and records the direction; a direction with no payload changes nothing. Image and
 * Description raise PropertyChanged only when their value really changes, so bindings refresh when
 * the direction is switched.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Media.Imaging;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations
{
    public class ProcessOperationTypeModel : INotifyPropertyChanged
    {
        private BitmapImage m_Image;
        private string m_Description;
        /// <summary>
        /// Maps each direction this operation supports to the image and description shown for it.
        /// The dictionary passed in is stored by reference.
        /// </summary>
        private readonly IDictionary<SpecificationDirection, TypeModelDirectionBasedDataContainer> m_DirectionBasedPayloads;

        public ProcessOperationTypeModel(ProcessOperationId id,
                                            string name,
                                            int orderIndex,
                                            IDictionary<SpecificationDirection, TypeModelDirectionBasedDataContainer> directionBasedPayloads)
        {
            m_DirectionBasedPayloads = directionBasedPayloads;
            Id = id;
            Name = name;
            OrderIndex = orderIndex;
            // Starts with the first entry in the dictionary's enumeration order. With an empty
            // dictionary, Direction keeps its default value and Image and Description stay null.
            if (m_DirectionBasedPayloads.Any())
            {
                SetDirection(m_DirectionBasedPayloads.First().Key);
            }
        }

        public ProcessOperationId Id { get; }
        public string Name { get; }

        public string Description
        {
            get => m_Description;
            private set
            {
                // Equals compares the old and new value, so setting the same text again raises no
                // event.
                if (!Equals(m_Description, value))
                {
                    m_Description = value;
                    OnPropertyChanged();
                }
            }
        }

        public int OrderIndex { get; }

        public BitmapImage Image
        {
            get => m_Image;
            private set
            {
                if (!Equals(m_Image, value))
                {
                    m_Image = value;
                    OnPropertyChanged();
                }
            }
        }

        public SpecificationDirection Direction { get; private set; }

        public void SetDirection(SpecificationDirection direction)
        {
            if (m_DirectionBasedPayloads.TryGetValue(direction, out var directionBasedPayload))
            {
                this.Image = directionBasedPayload.Image;
                this.Description = directionBasedPayload.Description;
                // Direction itself raises no change notification; only Image and Description do.
                this.Direction = direction;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
