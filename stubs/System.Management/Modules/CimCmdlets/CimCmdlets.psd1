# Stand-in for PowerShell's CimCmdlets module (WMI over CIM), answered from the WMI stand-in's machine file.
@{
    RootModule = 'CimCmdlets.psm1'
    ModuleVersion = '7.0.0'
    GUID = '5e1b8a52-3c0d-4f1e-9a4b-2f6c7d8e9a01'
    Description = 'Stand-in for CimCmdlets: Get-CimInstance, Invoke-CimMethod, New-CimSession, Remove-CimSession from the machine file'
    FunctionsToExport = @('Get-CimInstance', 'Invoke-CimMethod', 'New-CimSession', 'Remove-CimSession')
    CmdletsToExport = @()
    VariablesToExport = @()
    AliasesToExport = @()
}
