// Saves a .NET stream (DotNetStreamReference) as a download named fileName.
window.getFileFromStream = async function (fileName, streamRef) {
    const blob = new Blob([await streamRef.arrayBuffer()]);
    const url = URL.createObjectURL(blob);
    const link = document.createElement('a');
    link.href = url;
    link.download = fileName ?? '';
    link.click();
    URL.revokeObjectURL(url);
};
