// Loaded by QrCodeScanner through loadQrCodeScript. Scandit Web SDK 5 (lib/scandit-sdk), which
// refuses to start without a valid licence key.
(function () {
    const sdkUrl = new URL('lib/scandit-sdk/', document.baseURI).href;
    let picker = null;

    // Scans QR codes in #scandit-barcode-picker; each result pauses scanning and goes to
    // ReceiveScanResult, which calls resumeScanning to go on.
    window.initializeScanner = async function (licenseKey, dotNetRef) {
        const host = document.getElementById('scandit-barcode-picker');
        try {
            await loadScript(sdkUrl + 'index.min.js');
            window.scanditConfigured = window.scanditConfigured
                || ScanditSDK.configure(licenseKey, { engineLocation: sdkUrl });
            await window.scanditConfigured;
            const current = await ScanditSDK.BarcodePicker.create(host, {
                scanSettings: new ScanditSDK.ScanSettings({ enabledSymbologies: ['qr'] })
            });
            picker = current;
            current.on('scan', function (result) {
                current.pauseScanning();
                dotNetRef.invokeMethodAsync('ReceiveScanResult', result.barcodes[0].data);
            });
            // Nothing on the .NET side stops the scanner: release the camera once the page is left.
            const watch = new MutationObserver(function () {
                if (!host.isConnected) {
                    watch.disconnect();
                    current.destroy();
                    if (picker === current) {
                        picker = null;
                    }
                }
            });
            watch.observe(document.body, { childList: true, subtree: true });
        } catch (error) {
            console.error('The barcode scanner could not start:', error);
        }
    };

    window.resumeScanning = function () {
        if (picker) {
            picker.resumeScanning();
        }
    };
})();
