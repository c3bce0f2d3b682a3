# The product's private helper module, imported beside IXVEVO.Softpaq by Install-HPDockWmiProvider and
# Update-HPDockFirmware. Nothing of it is called here, so it exports nothing.
@{
    ModuleVersion     = '1.0.0'
    GUID              = '3f6b2a52-7f0e-4d55-9a43-2f1c8f0d6b11'
    FunctionsToExport = @()
    CmdletsToExport   = @()
    VariablesToExport = @()
    AliasesToExport   = @()
}
