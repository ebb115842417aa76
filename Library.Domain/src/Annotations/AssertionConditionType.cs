namespace Library.Domain.Annotations
{
    /// <summary>
    /// Specify assertion type. 
    /// If the assertion method argument satisfies the condition, then the execution continues. 
    /// Otherwise, execution is assumed to be halted.
    /// </summary>
    public enum AssertionConditionType
    {
        /// <summary>Marked parameter should be evaluated to true.</summary>
        IS_TRUE = 0,

        /// <summary>Marked parameter should be evaluated to false.</summary>
        IS_FALSE = 1,

        /// <summary>Marked parameter should be evaluated to null value.</summary>
        IS_NULL = 2,

        /// <summary>Marked parameter should be evaluated to not null value.</summary>
        IS_NOT_NULL = 3,
    }

    /// <summary>
    /// Indicates the type of collection access.
    /// </summary>
    [System.Flags]
    public enum CollectionAccessType
    {
        /// <summary>No collection access</summary>
        None = 0,

        /// <summary>The collection content is only read.</summary>
        Read = 1,

        /// <summary>Only existing values can be modified, such as by deletion or replacement.</summary>
        ModifyExistingContent = 2,

        /// <summary>
        /// The content of the collection can be modified, including adding, updating or deleting values.
        /// </summary>
        UpdatedContent = 4 | ModifyExistingContent,
    }

    /// <summary>
    /// Specifies how a symbol is used implicitly.
    /// </summary>
    [System.Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>Default value when it is not specified.</summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

        /// <summary>
        /// Class instantiation mark. 
        /// Indicates that the use of this class is implicit and it should not be reported as if it were not used.
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8,

        /// <summary>
        /// Indicates implicit instantiation of the class with a fixed constructor signature.
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,

        /// <summary>
        /// Access of the class property, indexer, member or event. 
        /// Indicates that use of this class is implicit and it should not be reported as if it were not used.
        /// </summary>
        Access = 1,

        /// <summary>
        /// Assignment. Indicates that assignment of class properties, indexers, members or events is implicit and should not be marked as not being used.
        /// </summary>
        Assign = 2
    }

    /// <summary>
    /// Specifies which targets are considered used implicitly. 
    /// It is additional to <see cref="ImplicitUseKindFlags"/>
    /// </summary>
    [System.Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>Default value when it is not specified.</summary>
        Default = Itself,

        /// <summary>It is applied to the class, property, and such itself.</summary>
        Itself = 1,

        /// <summary>It is applied to the members of the type.</summary>
        Members = 2,

        /// <summary>The applied to the type and all its members.</summary>
        WithMembers = Itself | Members
    }
}
