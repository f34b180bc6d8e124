/*
 * Creates a new project inside one conversation. The base builder makes the project instance, then
 * InitProperties names it, builds the root material group through a lazily fetched
 * MaterialGroupBuilder, adds the direct emission property specification and a first model named
 * after the project. Subclasses can override GetDefaultProjectName and InitProperties; an override
 * that reads RootMaterialGroup must call the base first, since only the base sets it.
 */
using System;
using Ixvivex.DomainModel;
using Vellalia.Umberto.Material;
using Vellalia.Umberto.MaterialFlowNetwork;
using Vellalia.Umberto.Project;

namespace Vellalia.Umberto.MasterData
{
    /// <summary>
    /// Builds a project with the master data every project needs: the root material group, the
    /// material property specifications and a first model. Editions add their own groups in
    /// <see cref="InitProperties"/>.
    /// </summary>
    public abstract class MasterDataProjectBuilder : DomainInstanceBuilder<IProject>, IProjectBuilder
    {
        private MaterialGroupBuilder m_MaterialGroupBuilder;
        private IMaterialGroup m_RootMaterialGroup;

        protected MaterialGroupBuilder MaterialGroupBuilder
        {
            get
            {
                // Fetched from the store's activator by MaterialGroupBuilderId on first use and
                // cached in the field afterwards.
                return m_MaterialGroupBuilder
                       ?? (m_MaterialGroupBuilder = DomainModelStore.Activator.GetInstanceBuilder<MaterialGroupBuilder>(MaterialGroupBuilder.MaterialGroupBuilderId));
            }
        }

        /// <summary>
        /// Set by <see cref="InitProperties"/>; null before it has run.
        /// </summary>
        protected IMaterialGroup RootMaterialGroup
        {
            get { return m_RootMaterialGroup; }
        }

        /// <summary>
        /// The project is saved before its groups and models, which refer to it.
        /// </summary>
        public IProject BuildProject(bool saveInstance)
        {
            IConversation conversation;
            // conversationStarted tells whether this call opened the conversation; only then does
            // it commit or roll back, so a conversation the caller already had open is left for
            // the caller to finish.
            bool conversationStarted = DomainModelStore.BeginOrReuseConversation(ToString(), true, out conversation);
            try
            {
                IProject project = BuildInstance(saveInstance);
                // The description starts empty; the name comes from GetDefaultProjectName, which
                // by default is the store's name.
                InitProperties(project, GetDefaultProjectName(), String.Empty, saveInstance);

                if (conversationStarted)
                    conversation.Commit();
                return project;
            }
            catch
            {
                if (conversationStarted)
                    conversation.Rollback();
                // A bare throw rethrows the original exception with its stack trace after the
                // rollback.
                throw;
            }
        }

        /// <summary>
        /// The name of the project database.
        /// </summary>
        protected virtual string GetDefaultProjectName()
        {
            return DomainModelStore.Name;
        }

        protected virtual void InitProperties(IProject project, String name, String description, Boolean saveInstance)
        {
            project.Name = name;
            project.Description = description;

            // The five-argument overload gives the root a new random Guid and a null GroupType,
            // with no parent, and marks it as a material group, not a cost type group.
            m_RootMaterialGroup = MaterialGroupBuilder.BuildMaterialGroup(PublicResources.RootMaterialGroupName,
                PublicResources.RootMaterialGroupDescription, null, project, saveInstance);

            BuildPropertySpecifications(saveInstance);
            BuildDefaultModel(project, saveInstance);
        }

        private void BuildPropertySpecifications(Boolean saveInstance)
        {
            // The specification gets the fixed
            // MaterialEmissionTypePropertySpecificationGuidInstance, so every project built here
            // carries it under the same Guid; the casts to PropertySpecification reach the
            // internal Guid and Scope setters.
            var directEmission = DomainModelStore.Activator.CreateAndSetupInstance<IPropertySpecification>(specification =>
                {
                    ((PropertySpecification)specification).Guid = Vellalia.Umberto.Material.Constants.MaterialEmissionTypePropertySpecificationGuidInstance;
                    ((PropertySpecification)specification).Scope = MaterialPropertyScope.Material;
                    specification.Name = PublicResources.DirectEmissionPropertySpecificationName;
                });
            if (saveInstance)
                DomainModelStore.ActiveConversation.SaveInstance(directEmission);
        }

        private void BuildDefaultModel(IProject project, Boolean saveInstance)
        {
            // The model points back to the project and is added to project.Models, so both sides
            // of the link are set; its name is copied from the project name at this moment.
            var model = DomainModelStore.Activator.CreateAndSetupInstance<IModel>(m =>
                {
                    ((Model)m).Project = project;
                    m.Name = project.Name;
                });
            project.Models.Add(model);
            if (saveInstance)
                DomainModelStore.ActiveConversation.SaveInstance(model);
        }
    }
}
