/*
 * Keeps materials, and the transition variables that reference them, consistent with each
 * material's group, but only when the product has hidden material types enabled. When a material
 * is created or its Group changes, its material type and direct-emission flag are derived from the
 * group, and the material is saved if either one changed. A Group change also reruns the MFCA
 * expense allocations of its transition variables. A MaterialType change copies the new type onto
 * those variables and invalidates their specifications' allocation wrappers. All writes go through
 * DoInConversation, which joins an open conversation or creates and owns a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.DomainModel;
using Ixvivex.DomainModel.MessageBus;
using Ixvivex.Persistence;
using Vellalia.Umberto.Common;
using Vellalia.Umberto.Material;
using Vellalia.Umberto.MaterialFlowNetwork;

namespace Vellalia.UmbertoBwMfca.UI.Internal
{
	[DomainModelListener(
		Constants.Extensions.MaterialSynchronizer,
		Constants.Bundles.Internal,
		typeof(BwMfcaMaterialSynchronizer))]
	internal class BwMfcaMaterialSynchronizer : DomainModelListener
	{
		public override string Id
		{
			get { return Constants.Extensions.MaterialSynchronizer; }
		}

		public override void ItemCreated(object sender, ItemCreatedEventArgs args)
		{
			var material = args.Item as IMaterial;

			// Items that are not materials, and products without hidden material types, are
			// ignored.
			if (object.Equals(material, null) || !material.Product.IsHiddenMaterialTypesEnabled())
			{
				return;
			}

			SynchronizeMaterial(material);
		}

		public override void ItemUpdated(object sender, ItemUpdatedEventArgs args)
		{
			var material = args.Item as IMaterial;

			// Transient materials and updates whose old and new values are equal produce no work;
			// properties other than Group and MaterialType fall through the switch.
			if (object.Equals(material, null) || !material.Product.IsHiddenMaterialTypesEnabled()
				|| material.IsTransient || object.Equals(args.OldValue, args.NewValue))
			{
				return;
			}

			switch (args.UpdateProperty)
			{
				case "Group":
					SynchronizeMaterial(material);
					// The previous group is taken from args.OldValue because material.Group
					// already holds the new one.
					SynchronizeAllocationsOfTransitionVariables(material, (IMaterialGroup)args.OldValue);
					break;
				case "MaterialType":
					SynchronizeMaterialTypeOfTransitionVariables(material);
					break;
			}
		}

		private void SynchronizeMaterial(IMaterial material)
		{
			DoInConversation(material.DomainModelStore, (c) =>
			{
				// The non-short-circuit | makes both synchronizations run even when the first
				// reports a change, and the material is saved once if either did.
				if (SynchronizeMaterialTypeBasedOnGroup(material) | SynchronizeDirectEmissionPropertyBasedOnGroup(material))
				{
					c.SaveInstance(material);
				}
			});
		}

		private bool SynchronizeDirectEmissionPropertyBasedOnGroup(IMaterial material)
		{
			// SingleOrDefault yields null when no property carries the emission-type specification
			// and throws if more than one does.
			var directEmissionProperty = material.Properties.SingleOrDefault(IsDirectEmission);

			if (directEmissionProperty != null && !object.Equals(material.Group, null)
				&& directEmissionProperty.BooleanValue != material.Group.IsEmissionGroup)
			{
				directEmissionProperty.BooleanValue = material.Group.IsEmissionGroup;

				return true;
			}

			return false;
		}

		private static IEnumerable<ITransitionStandardVariable> GetTransitionVariables(IMaterial material)
		{
			var repository = ((INHibernateStore)material.DomainModelStore).GetDomainRepository<ITransitionStandardVariableRepository>("vellalia.umberto.materialflownetwork.transitionVariableRepository");

			return repository.ForMaterial(material);
		}

		private void SynchronizeMaterialTypeOfTransitionVariables(IMaterial material)
		{
			// Materialized before the conversation, so the set checked by Any is the same set that
			// gets modified.
			var variablesToUpdate = GetTransitionVariables(material)
				.Where(v => v.MaterialType != material.MaterialType)
				.ToList();

			if (variablesToUpdate.Any())
			{
				// Several variables can share a specification; the set invalidates each wrapper
				// once, after the conversation has finished.
				var specifications = new HashSet<ITransitionSpecification>();

				DoInConversation(material.DomainModelStore, (c) =>
				{
					foreach (var variable in variablesToUpdate)
					{
						variable.MaterialType = material.MaterialType;
						c.SaveInstance(variable);
						specifications.Add(variable.Specification);
					}
				});

				foreach (var specification in specifications)
				{
					specification.InvalidateAllocationWrapper();
				}
			}
		}

		private void SynchronizeAllocationsOfTransitionVariables(IMaterial material, IMaterialGroup oldGroup)
		{
			var newGroup = material.Group;

			// Allocations are redone only when exactly one of the two groups is a material-loss
			// group and both map to the same material type; GetMaterialTypeBasedOnGroup throws for
			// a group outside its table, and that check is reached only after the earlier ones
			// pass.
			if (object.Equals(newGroup, null) || object.Equals(oldGroup, null)
				|| newGroup.IsMaterialLossGroup == oldGroup.IsMaterialLossGroup
				|| !HaveSameMaterialType(newGroup, oldGroup))
			{
				return;
			}

			var transitionVariablesBySpecification = GetTransitionVariables(material).ToLookup(v => v.Specification);

			if (transitionVariablesBySpecification.Any())
			{
				DoInConversation(material.DomainModelStore, (conversation) =>
				{
					foreach (var tvs in transitionVariablesBySpecification)
					{
						var wrapper = tvs.Key.GetAllocationWrapper();

						foreach (var tv in tvs)
						{
							// Every variable's MFCA expense allocations are fully updated inside
							// the same conversation, using its specification's wrapper.
							wrapper.UpdateExpenseAllocations(tv, InventoryAssessmentType.MFCA, conversation, AllocationUpdateType.All);
						}
					}
				});
			}
		}

		private bool HaveSameMaterialType(IMaterialGroup newGroup, IMaterialGroup oldGroup)
		{
			MaterialType newGroupsType = GetMaterialTypeBasedOnGroup(newGroup);
			MaterialType oldGroupsType = GetMaterialTypeBasedOnGroup(oldGroup);

			return object.Equals(newGroupsType, oldGroupsType);
		}

		private bool SynchronizeMaterialTypeBasedOnGroup(IMaterial material)
		{
			// Materials in the ProcessHandler context, or without a group, keep their current
			// type.
			if (!(material.Context == MaterialContext.ProcessHandler)
				&& !object.Equals(material.Group, null))
			{
				var type = GetMaterialTypeBasedOnGroup(material.Group);

				if (type != material.MaterialType)
				{
					material.MaterialType = type;

					return true;
				}
			}

			return false;
		}

		private static MaterialType GetMaterialTypeBasedOnGroup(IMaterialGroup materialGroup)
		{
			// Guid.ToString() gives lowercase hex, so it is upper-cased to match the literals;
			// seven group ids map to Material, four to Emission, and any other group throws.
			switch (materialGroup.Guid.ToString().ToUpper())
			{
				case "D08EB17B-C95A-4A75-8ABE-C6D3B98B821A":
				case "C3B90698-38EC-4EE9-8B46-E44BE98BA577":
				case "DA6B3B2E-E859-4A26-96D9-A74625D8BFA1":
				case "D299D2CB-17F0-46B5-81F7-6FD6FC765E0D":
				case "1E6A39B7-2624-4326-B86F-08DC05547B7C":
				case "FFEC5814-6BE4-4C7C-B4EE-A80F67D2959C":
				case "9F79866D-1005-4262-BFDF-A552F263A52B":
					return MaterialType.Material;
				case "38A261DE-D10A-4CC3-829A-04A6BA28881E":
				case "AE321193-EC54-4EAD-A232-434FFA2F7E13":
				case "8E0BD832-B433-4CEE-B022-7D3A637A323D":
				case "5A42149C-F135-46C2-8B7E-A78E69D2CCAE":
					return MaterialType.Emission;
			}

			throw new ArgumentException("Unknown Group, unable to determine MFCA m_Material type.");
		}

		private bool IsDirectEmission(IMaterialProperty matProp)
		{
			return matProp.SpecificationGuid == Vellalia.Umberto.Material.Constants.MaterialEmissionTypePropertySpecificationGuidInstance;
		}

		private void DoInConversation(IDomainModelStore store, Action<IConversation> a)
		{
			IConversation conversation;
			// Only a conversation this call created is committed or rolled back; a reused one
			// stays under its opener's control, and the exception is rethrown either way.
			var createdNewConversation = store.BeginOrReuseConversation(out conversation);

			try
			{
				a(conversation);
				if (createdNewConversation)
				{
					conversation.Commit();
				}
			}
			catch (Exception)
			{
				if (createdNewConversation)
				{
					conversation.Rollback();
				}

				throw;
			}
		}
	}
}
