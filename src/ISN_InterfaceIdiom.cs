/// UIInterfaceIdiom enumerations constants indicating whether a view belongs to an iPhone or an iPad-specific view hierarchy.
public enum ISN_InterfaceIdiom {
    /// Indicates an iPhone or iPod touch style interface.
    Phone,
    /// The value returned by UIDeviceDevice.userInterfaceIdiom for an iPad style interface.
    Pad,
    /// Indicates an undefined interface style.
    Undefined = -1
};
