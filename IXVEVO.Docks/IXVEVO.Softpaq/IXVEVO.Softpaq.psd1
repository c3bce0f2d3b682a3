@{
    RootModule        = 'IXVEVO.Softpaq.psm1'
    ModuleVersion     = '1.0.0'
    GUID              = '9d0c7a3e-51b4-4a8e-8f5e-6c2d1b7e4a20'
    FunctionsToExport = @('Get-HPSoftpaq')
    CmdletsToExport   = @()
    VariablesToExport = @()
    AliasesToExport   = @()
}
