<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head>
    <title>Web configuration</title>
</head>
<body style="margin: 0; height: 100%;">
    <object data="data:application/x-silverlight-2," type="application/x-silverlight-2" width="100%" height="100%">
        <param name="source" value="ClientBin/CALLABEX.IS.Janus.WebConfigConsole.xap" />
    </object>
</body>
</html>
