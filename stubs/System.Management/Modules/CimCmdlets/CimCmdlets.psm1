# Stand-in for PowerShell's CimCmdlets module (WMI over CIM): only the cmdlets and parameters that
# ElviRex's scripts use, answered from the WMI stand-in's machine file (see ../MachineFile.ps1).
. (Join-Path $PSScriptRoot '../MachineFile.ps1')

function Get-CimInstance
{
    [CmdletBinding()]
    param(
        [Parameter(Mandatory = $true, Position = 0)] [string]$ClassName,
        [string]$Namespace = 'root/cimv2',
        [string[]]$ComputerName = @('localhost'),
        [string]$Filter)

    foreach ($computer in $ComputerName)
    {
        try
        {
            Get-MachineInstance -ClassName $ClassName -Namespace $Namespace -ComputerName $computer |
                Where-Object { Test-MachineFilter -Instance $_ -Filter $Filter }
        }
        catch
        {
            $PSCmdlet.WriteError((New-MachineError $_.Exception ('HRESULT 0x{0:x8},Get-CimInstance' -f $_.Exception.HResult) 'MetadataError' $ClassName))
        }
    }
}

# Methods answered: MSFT_WUOperations.ScanForUpdates (root/Microsoft/Windows/WindowsUpdate): the
# MSFT_WUUpdate instances of the machine file that meet SearchCriteria (conditions as in a filter,
# e.g. "IsInstalled=0"), as Updates, with ReturnValue 0.
function Invoke-CimMethod
{
    [CmdletBinding()]
    param(
        [Parameter(Mandatory = $true)] [string]$ClassName,
        [string]$Namespace = 'root/cimv2',
        [string[]]$ComputerName = @('localhost'),
        [Parameter(Mandatory = $true)] [string]$MethodName,
        [System.Collections.IDictionary]$Arguments = @{})

    foreach ($computer in $ComputerName)
    {
        try
        {
            switch ("$ClassName.$MethodName")
            {
                'MSFT_WUOperations.ScanForUpdates'
                {
                    $criteria = [string]$Arguments['SearchCriteria']
                    $updates = @(Get-MachineInstance -ClassName 'MSFT_WUUpdate' -Namespace $Namespace -ComputerName $computer |
                        Where-Object { Test-MachineFilter -Instance $_ -Filter $criteria })
                    [pscustomobject]@{ ReturnValue = [uint32]0; Updates = $updates; PSComputerName = $computer }
                }
                default
                {
                    throw [System.Runtime.InteropServices.COMException]::new("Method not found: $ClassName.$MethodName in $Namespace.", -2147217323)
                }
            }
        }
        catch
        {
            $PSCmdlet.WriteError((New-MachineError $_.Exception ('HRESULT 0x{0:x8},Invoke-CimMethod' -f $_.Exception.HResult) 'MetadataError' "$ClassName.$MethodName"))
        }
    }
}

function New-CimSession
{
    [CmdletBinding()]
    param([Parameter(Position = 0)] [string[]]$ComputerName = @('localhost'))

    foreach ($computer in $ComputerName)
    {
        $session = [pscustomobject]@{ ComputerName = $computer; Protocol = 'WSMAN' }
        $session.PSObject.TypeNames.Insert(0, 'Microsoft.Management.Infrastructure.CimSession')
        $session
    }
}

function Remove-CimSession
{
    [CmdletBinding()]
    param([Parameter(Mandatory = $true, Position = 0, ValueFromPipeline = $true)] [object[]]$CimSession)

    process { }
}
