B = build
REFS = -r:$(B)/UnityEngine.dll -r:$(B)/GalriRex.ToolKit.Question.dll
AUTH ?= questionAuthorize
INDATE ?= myInDate

$(B)/UnityEngine.dll: stubs/UnityEngine.cs
	mkdir -p $(B)
	mcs -target:library -out:$@ $<

$(B)/GalriRex.ToolKit.Question.dll: src/Android.cs $(B)/UnityEngine.dll
	mcs -target:library -r:$(B)/UnityEngine.dll -out:$@ $<

$(B)/AndroidTests.dll: tests/AndroidTests.cs $(B)/GalriRex.ToolKit.Question.dll
	mcs -target:library -pkg:nunit $(REFS) -out:$@ $<

$(B)/Example.exe: example/Example.cs $(B)/GalriRex.ToolKit.Question.dll
	mcs $(REFS) -out:$@ $<

test: $(B)/AndroidTests.dll
	cd $(B) && nunit-console -nologo AndroidTests.dll
	cd android && mvn -B -ntp test

example: $(B)/Example.exe
	mono $< "$(AUTH)" "$(INDATE)"

.PHONY: test example
